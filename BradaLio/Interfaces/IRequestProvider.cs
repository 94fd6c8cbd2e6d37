/*
 * Generic HTTP request contract whose overloads differ in their return shape. Some return only an
 * HttpStatusCode; others return the deserialized TResult or a List of TResult.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace BradaLio.Interfaces
{
    public interface IRequestProvider
    {
        Task<TResult> GetAsync<TResult>(string uri);
        Task<HttpStatusCode> PostAsync<TResult>(string uri, TResult data);
        Task<TResult> PostAsync<TResult>(string uri, TResult data, string header);
        /// <summary>
        /// This overload sends a list but returns a single TResult. The overload below, which has
        /// no header, returns a List instead.
        /// </summary>
        Task<TResult> PostAsync<TResult>(string uri, List<TResult> data, string header);
        Task<List<TResult>> PostAsync<TResult>(string uri, List<TResult> data);
        Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret);
        /// <summary>
        /// For a two-argument call such as PutAsync(uri, data), C# prefers the overload below,
        /// because that overload needs no default argument. This overload is chosen only when a
        /// header is passed.
        /// </summary>
        Task<TResult> PutAsync<TResult>(string uri, TResult data, string header = "");
        Task<HttpStatusCode> PutAsync<TResult>(string uri, TResult data);
        Task DeleteAsync(string uri);
    }
}
