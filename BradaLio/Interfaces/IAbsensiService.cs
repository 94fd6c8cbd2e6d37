/*
 * Declares the data operations: one synchronous item list, four tasks that fetch or save records
 * by date and pegawai id or by model, and a check keyed by an int jenis.
 */
using BradaLio.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BradaLio.Interfaces
{
    public interface IAbsensiService
	{
		IEnumerable<Item> GetPopularItems();
        Task<AbsensiModel> GetAbsensiAsync(DateTime filterdate, string pegawaiid);
        Task<FPrintModel> SaveAbsensiAsync(FPrintModel model);
        Task<IEnumerable<HistoryAbsensiModel>> GetHistoryAbsensiAsync(DateTime datestart, string pegawaiid);
        Task<IEnumerable<HistoryLogFPrintModel>> GetHistoryLogFPrintAsync(DateTime datestart, string pegawaiid);
        Task<CheckFPNotifResult> IsShowNotification(int jenis);

    }
}
