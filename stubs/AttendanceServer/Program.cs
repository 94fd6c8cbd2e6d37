// Stand-in for the attendance API server (api/v1/Torvevik) that the BradaLio app talks to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace AttendanceServer
{
    public class Employee
    {
        public string username { get; set; }
        public string password { get; set; }
        public string userid { get; set; }
        public string pegawai_id { get; set; }
        public string nama { get; set; }
        public string nip { get; set; }
        public int idwenrollnumber { get; set; }
        public string photo { get; set; }
        public string unitid { get; set; }
        public string email { get; set; }
        public string roles { get; set; }
        public string jam_in { get; set; }
        public string jam_out { get; set; }
        public JsonArray geolocation { get; set; }
        public string deviceid;
    }

    public class Seed
    {
        public string version { get; set; }
        public List<Employee> employees { get; set; }
    }

    public class LoginBody
    {
        public string username { get; set; }
        public string pw { get; set; }
        public string deviceid { get; set; }
    }

    public class FPrintBody
    {
        public int idwenrollnumber { get; set; }
        public string pegawaiid { get; set; }
        public int jenis { get; set; }
        public string deviceid { get; set; }
        public string username { get; set; }
        public string position { get; set; }
        public double altitude { get; set; }
        public DateTime time;
    }

    public static class Program
    {
        static readonly string[] Hari = { "Minggu", "Senin", "Selasa", "Rabu", "Kamis", "Jumat", "Sabtu" };
        const string Api = "api/v1/Torvevik/";

        public static void Main(string[] args) => Create(args).Run();

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath),
                new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
            var tokens = new Dictionary<string, DateTime>();
            var records = new List<FPrintBody>();
            var app = builder.Build();

            bool Authorized(HttpRequest req)
            {
                var auth = req.Headers.Authorization.ToString();
                lock (tokens)
                    return auth.StartsWith("Bearer ") && tokens.TryGetValue(auth.Substring(7), out var exp) && exp > DateTime.Now;
            }
            Employee Find(string pegawaiid) => seed.employees.FirstOrDefault(e => e.pegawai_id == pegawaiid);
            List<FPrintBody> Records(string pegawaiid, DateTime from, DateTime to)
            {
                lock (records)
                    return records.Where(r => r.pegawaiid == pegawaiid && r.time >= from && r.time < to).OrderBy(r => r.time).ToList();
            }
            DateTime Today(string hhmm) => DateTime.Today + TimeSpan.Parse(hhmm);
            string Jam(IEnumerable<FPrintBody> day, int jenis, bool last)
            {
                var r = day.Where(x => x.jenis == jenis);
                return !r.Any() ? "-" : (last ? r.Last() : r.First()).time.ToString("HH:mm");
            }

            app.MapPost(Api + "login", (LoginBody b) =>
            {
                var e = seed.employees.FirstOrDefault(x => x.username == b.username && x.password == b.pw);
                if (e == null)
                    return Results.Unauthorized();
                var token = Guid.NewGuid().ToString("N");
                var expiry = DateTime.Now.AddHours(12);
                lock (tokens)
                    tokens[token] = expiry;
                e.deviceid = b.deviceid;
                return Results.Json(new
                {
                    token, expiry, e.userid, e.pegawai_id, e.nama, e.nip, e.photo, e.idwenrollnumber, e.unitid, e.email, e.roles,
                    jam_in = Today(e.jam_in), jam_out = Today(e.jam_out), e.geolocation
                });
            });

            app.MapPost(Api + "resetdevice", (LoginBody b) =>
            {
                var e = seed.employees.FirstOrDefault(x => x.username == b.username && x.password == b.pw);
                if (e == null || e.deviceid == null || e.deviceid != b.deviceid)
                    return Results.NotFound();
                e.deviceid = null;
                return Results.Ok();
            });

            app.MapGet(Api + "version", () => Results.Json(seed.version));

            app.MapGet(Api + "absensi", (HttpRequest req, string pegawaiid, DateTime tanggal) =>
            {
                if (!Authorized(req))
                    return Results.Unauthorized();
                var day = Records(pegawaiid, tanggal.Date, tanggal.Date.AddDays(1));
                var timesheet = new[] { (tipe: "IN", jenis: 1, last: false), (tipe: "OUT", jenis: 2, last: true) }
                    .Where(t => day.Any(r => r.jenis == t.jenis))
                    .Select(t => new { t.tipe, jam = Jam(day, t.jenis, t.last), tanggal = tanggal.ToString("yyyy-MM-dd") });
                return Results.Json(new { timesheet, logfprint = day.Select(r => new { time_fx = r.time.ToString("HH:mm:ss") }) });
            });

            app.MapPost(Api + "absensi", (HttpRequest req, FPrintBody b) =>
            {
                if (!Authorized(req))
                    return Results.Unauthorized();
                var e = Find(b.pegawaiid);
                if (e == null || e.idwenrollnumber != b.idwenrollnumber || (b.jenis != 1 && b.jenis != 2))
                    return Results.Json(new { Success = false, Head = "Gagal", Text = "Data absensi tidak valid." });
                b.time = DateTime.Now;
                lock (records)
                    records.Add(b);
                var jenis = b.jenis == 1 ? "masuk" : "pulang";
                return Results.Json(new { b.idwenrollnumber, b.pegawaiid, b.jenis, b.deviceid, b.username, b.position, b.altitude,
                    Success = true, Head = "Berhasil", Text = $"Absen {jenis} tercatat pukul {b.time:HH:mm}." });
            });

            app.MapGet(Api + "historyabsensi", (HttpRequest req, string pegawaiid, DateTime datestart) =>
            {
                if (!Authorized(req))
                    return Results.Unauthorized();
                var first = new DateTime(datestart.Year, datestart.Month, 1);
                var recs = Records(pegawaiid, first, first.AddMonths(1));
                var days = Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month)).Select(i => first.AddDays(i)).Where(d => d <= DateTime.Today);
                return Results.Json(days.Select(d =>
                {
                    var day = recs.Where(r => r.time.Date == d).ToList();
                    return new { tgl_str = d.ToString("dd-MM-yyyy"), nama_hari = Hari[(int)d.DayOfWeek], jam_masuk = Jam(day, 1, false), jam_pulang = Jam(day, 2, true) };
                }));
            });

            app.MapGet(Api + "historylogfprint", (HttpRequest req, string pegawaiid, DateTime datestart) =>
            {
                if (!Authorized(req))
                    return Results.Unauthorized();
                var first = new DateTime(datestart.Year, datestart.Month, 1);
                return Results.Json(Records(pegawaiid, first, first.AddMonths(1)).Select(r => new
                {
                    tgl = r.time.Date, tgl_str = r.time.ToString("dd-MM-yyyy"), nama_hari = Hari[(int)r.time.DayOfWeek], jam = r.time.ToString("HH:mm:ss")
                }));
            });

            app.MapGet(Api + "fpstatus", (HttpRequest req, string pegawaiid, int jenis) =>
            {
                if (!Authorized(req))
                    return Results.Unauthorized();
                var e = Find(pegawaiid);
                if (e == null || jenis < 1 || jenis > 4)
                    return Results.NotFound();
                var masuk = jenis % 2 == 1;
                var at = Today(masuk ? e.jam_in : e.jam_out);
                var kata = masuk ? "masuk" : "pulang";
                return Results.Json(new
                {
                    IsNotify = !Records(pegawaiid, DateTime.Today, DateTime.Today.AddDays(1)).Any(r => r.jenis == (masuk ? 1 : 2)),
                    NotifyDate = at,
                    Head = $"Pengingat absen {kata}",
                    Text = $"Jangan lupa absen {kata}, jam {kata} pukul {at:HH:mm}."
                });
            });

            return app;
        }
    }
}
