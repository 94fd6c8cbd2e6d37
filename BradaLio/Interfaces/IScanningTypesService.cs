/*
 * Supplies all scanning type models, or the one matching a ScanningTypeEnum value.
 */
using System.Collections.Generic;
using BradaLio.Models;

namespace BradaLio.Interfaces
{
    public interface IScanningTypesService
    {
        IEnumerable<ScanningTypeModel> GetScanningTypes();
        ScanningTypeModel GetScanningType(ScanningTypeEnum scanningTypeEnum);
    }
}
