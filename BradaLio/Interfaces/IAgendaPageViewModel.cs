namespace BradaLio.Interfaces
{
    public interface IAgendaPageViewModel : IBasePageViewModel
    {
    }
}
