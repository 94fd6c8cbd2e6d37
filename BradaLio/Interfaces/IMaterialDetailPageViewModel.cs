/*
 * Page view model contract that adds a settable MenuModel named Material.
 */
using BradaLio.Models;

namespace BradaLio.Interfaces
{
    public interface IMaterialDetailPageViewModel : IBasePageViewModel
    {
        MenuModel Material { get; set; }
    }
}
