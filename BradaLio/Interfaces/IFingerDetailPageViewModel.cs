/*
 * Page view model contract that adds a settable ScanningTypeModel to the base page contract.
 */
using BradaLio.Models;

namespace BradaLio.Interfaces
{
    public interface IFingerDetailPageViewModel : IBasePageViewModel
    {
        ScanningTypeModel ScanningType { get; set; }
    }
}
