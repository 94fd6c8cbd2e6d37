/*
 * Supplies all menu models, or the single one selected by a MenuEnum value.
 */
using System.Collections.Generic;
using BradaLio.Models;

namespace BradaLio.Interfaces
{
    public interface IMenuService
    {
        IEnumerable<MenuModel> GetMenus();
        MenuModel GetMaterial(MenuEnum materialEnum);
    }
}
