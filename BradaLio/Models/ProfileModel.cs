namespace BradaLio.Models
{
    public class ProfileModel
    {
        public string nama { get; set; }
        public string nip { get; set; }
        public string photo { get; set; }
    }
}
