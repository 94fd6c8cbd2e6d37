namespace BradaLio.Interfaces
{
    public interface ICameraPageViewModel : IBasePageViewModel
    {
    }
}
