namespace BradaLio.Interfaces
{
    public interface IHomePageViewModel : IBasePageViewModel
    {
    }
}
