namespace BradaLio.Interfaces
{
    public interface IFingerPageViewModel : IBasePageViewModel
    {
    }
}
