namespace BradaLio.Interfaces
{
    public interface IAbsensiPageViewModel : IBasePageViewModel
    {
    }
}
