/*
 * Serves a fixed list of two scanning types, check-in and check-out, each with a label and an
 * image. GetScanningType returns the first entry with the given enum, or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using BradaLio.Interfaces;
using BradaLio.Models;

namespace BradaLio.Services
{
    public class ScanningTypesService : IScanningTypesService
    {
        readonly List<ScanningTypeModel> _scanningTypes = new List<ScanningTypeModel>
        {
            new ScanningTypeModel { Name = "Check In", Image = "checkin.png", ScanningTypeEnum = ScanningTypeEnum.CheckIn },
            new ScanningTypeModel { Name = "Check Out", Image = "checkout.png", ScanningTypeEnum = ScanningTypeEnum.CheckOut }
        };

        public IEnumerable<ScanningTypeModel> GetScanningTypes() => _scanningTypes;

        public ScanningTypeModel GetScanningType(ScanningTypeEnum scanningTypeEnum) => _scanningTypes.FirstOrDefault(s => s.ScanningTypeEnum == scanningTypeEnum);
    }
}
