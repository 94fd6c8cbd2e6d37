using System.Collections.Generic;

namespace BradaLio.Models
{
    public class MenuModel
    {
        public string Name { get; set; }
        public string Image { get; set; }
        public string Description { get; set; }
        public MenuEnum MenuEnum { get; set; }
        public WasteProcessingEnum WasteProcessingEnum { get; set; }
        public IEnumerable<LinkModel> Links { get; set; }
    }

    public class LinkModel
    {
        public string Description { get; set; }
        public string Image { get; set; }
        public string URL { get; set; }
    }
}
