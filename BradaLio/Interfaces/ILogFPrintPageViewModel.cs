namespace BradaLio.Interfaces
{
    public interface ILogFPrintPageViewModel : IBasePageViewModel
    {
    }
}
