/*
 * Abstraction for opening a URI, awaited by callers.
 */
using System.Threading.Tasks;
using BradaLio.Services;

namespace BradaLio.Interfaces
{
    public interface IBrowser
    {
        Task OpenAsync (string uri);
    }
}
