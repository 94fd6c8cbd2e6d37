using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using Newtonsoft.Json;

namespace BradaLio.Services
{
    public class AbsensiService : IAbsensiService
    {
        static string Query(string pegawaiid, string name, DateTime date)
        {
            return $"?pegawaiid={Uri.EscapeDataString(pegawaiid ?? "")}&{name}={date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}";
        }

        public IEnumerable<Item> GetPopularItems() => new List<Item>();

        public Task<AbsensiModel> GetAbsensiAsync(DateTime filterdate, string pegawaiid)
        {
            return Api.GetAsync<AbsensiModel>("absensi" + Query(pegawaiid, "tanggal", filterdate));
        }

        public async Task<FPrintModel> SaveAbsensiAsync(FPrintModel model)
        {
            var response = await Api.SendAsync(HttpMethod.Post, "absensi", model);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<FPrintModel>(await response.Content.ReadAsStringAsync());
        }

        public Task<IEnumerable<HistoryAbsensiModel>> GetHistoryAbsensiAsync(DateTime datestart, string pegawaiid)
        {
            return Api.GetAsync<IEnumerable<HistoryAbsensiModel>>("historyabsensi" + Query(pegawaiid, "datestart", datestart));
        }

        public Task<IEnumerable<HistoryLogFPrintModel>> GetHistoryLogFPrintAsync(DateTime datestart, string pegawaiid)
        {
            return Api.GetAsync<IEnumerable<HistoryLogFPrintModel>>("historylogfprint" + Query(pegawaiid, "datestart", datestart));
        }

        public Task<CheckFPNotifResult> IsShowNotification(int jenis)
        {
            return Api.GetAsync<CheckFPNotifResult>($"fpstatus?pegawaiid={Uri.EscapeDataString(Settings.pegawai_id)}&jenis={jenis}");
        }
    }
}
