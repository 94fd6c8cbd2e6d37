namespace BradaLio.Models
{
    public class Item
    {
    }
}
