using System.Collections.Generic;
using System.Linq;
using BradaLio.Interfaces;
using BradaLio.Models;

namespace BradaLio.Services
{
    public class MenuService : IMenuService
    {
        readonly List<MenuModel> _menus = new List<MenuModel>
        {
            new MenuModel { Name = "Finger Print", Image = "fingerprint.png", MenuEnum = MenuEnum.FingerPrint },
            new MenuModel
            {
                Name = "Riwayat Absensi",
                Image = "riwayat.png",
                MenuEnum = MenuEnum.RiwayatAbsensi,
                WasteProcessingEnum = WasteProcessingEnum.Recycle,
                Description = "Riwayat absensi masuk dan pulang pegawai per bulan.",
                Links = new List<LinkModel>
                {
                    new LinkModel { Description = "Panduan absensi", Image = "riwayat.png", URL = "https://portal.example/Panduan/Absensi" },
                    new LinkModel { Description = "Peraturan jam kerja", Image = "riwayat.png", URL = "https://portal.example/Panduan/JamKerja" }
                }
            },
            new MenuModel { Name = "Log Finger", Image = "logfinger.png", MenuEnum = MenuEnum.LogFinger },
            new MenuModel { Name = "Glass", Image = "glass.png", MenuEnum = MenuEnum.Glass, WasteProcessingEnum = WasteProcessingEnum.Green },
            new MenuModel { Name = "Aluminium", Image = "aluminium.png", MenuEnum = MenuEnum.Aluminium, WasteProcessingEnum = WasteProcessingEnum.Garbage },
            new MenuModel { Name = "Agenda", Image = "agenda.png", MenuEnum = MenuEnum.Agenda }
        };

        public IEnumerable<MenuModel> GetMenus() => _menus;

        public MenuModel GetMaterial(MenuEnum materialEnum) => _menus.FirstOrDefault(m => m.MenuEnum == materialEnum);
    }
}
