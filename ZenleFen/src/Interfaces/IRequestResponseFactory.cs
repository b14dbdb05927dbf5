using System.Threading.Tasks;

namespace ZenleFen.Interfaces
{
    /// <summary>
    /// Generic HTTP layer. methodName is resolved against a base address to form the request URL.
    /// </summary>
    public interface IRequestResponseFactory
    {
        /// <summary>
        /// Performs the get HTTP request
        /// </summary>
        /// <typeparam name="TResponse">Expected response object</typeparam>
        /// <param name="methodName">Method name for request</param>
        /// <returns>Response object of type TResponse</returns>
        Task<TResponse> GetAsync<TResponse>(string methodName) where TResponse : class;

        /// <summary>
        /// Performs the post HTTP request
        /// </summary>
        /// <typeparam name="TRequest">Request object</typeparam>
        /// <typeparam name="TResponse">Response object</typeparam>
        /// <param name="request">Expected request object</param>
        /// <param name="methodName">Method name for request</param>
        /// <returns>Response object of type TResponse</returns>
        Task<TResponse> PostAsync<TRequest, TResponse>(TRequest request, string methodName) where TResponse : class;

    }
}
