/*
 * Plain data holder for one record of shift details, fingerprint-check results and check-in and
 * check-out times. It has no logic and no initial values. Property names stay in snake_case, so
 * renaming one would break any serializer that maps fields by name.
 */
using System;
using System.Collections.Generic;

namespace BradaLio.Models
{
    public class AbsensiModel
    {
        public string department { get; set; }
        public string emp_nama { get; set; }
        public string emp_pin { get; set; }
        public string positions { get; set; }
        public string shift_code { get; set; }
        /// <summary>
        /// DateTime properties that are never assigned hold DateTime.MinValue, not null.
        /// </summary>
        public DateTime shift_datetime { get; set; }
        public DateTime shift_end { get; set; }
        public int shift_id { get; set; }
        public DateTime shift_start { get; set; }
        public bool is_libur { get; set; }
        public string nama_ijin { get; set; }
        public int fpcheck_count { get; set; }
        public DateTime fpcheck_datetime { get; set; }
        public string fpcheck_earlyhours { get; set; }
        public string fpcheck_hours { get; set; }
        /// <summary>
        /// This companion value is a string, whereas the other _dec values are doubles.
        /// </summary>
        public string fpcheck_hours_dec { get; set; }
        public int fpcheck_late { get; set; }
        public string fpcheck_latehour { get; set; }
        public double fpcheck_latehour_dec { get; set; }
        public string fpcheck_overtimehours { get; set; }
        public double fpcheck_overtimehours_dec { get; set; }
        /// <summary>
        /// The in and out moments are stored as separate date and time DateTime pairs.
        /// </summary>
        public DateTime date_in { get; set; }
        public DateTime date_out { get; set; }
        public int id_in { get; set; }
        public int id_out { get; set; }
        public DateTime time_in { get; set; }
        public DateTime time_out { get; set; }
        /// <summary>
        /// These lists are not initialized, so they stay null until assigned.
        /// </summary>
        public List<TimesheetModel> timesheet { get; set; }
        public List<LogFPrintModel> logfprint { get; set; }
    }
}
