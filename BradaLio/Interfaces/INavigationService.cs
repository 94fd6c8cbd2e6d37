/*
 * Navigation contract keyed by PageEnum, with optional parameters, a pop, and an awaitable alert.
 */
using BradaLio.Models;
using System.Threading.Tasks;

namespace BradaLio.Interfaces
{
    public interface INavigationService
    {
        void Push(PageEnum page, params object[] parameters);
        void Push(PageEnum page);
        void Pop();
        Task DisplayAlert(string title, string message, string cancel);
    }
}
