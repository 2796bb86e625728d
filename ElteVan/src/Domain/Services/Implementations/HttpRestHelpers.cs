/*
 * Extension method turning any object into UTF-8 application/json HttpContent through
 * ObjectToHttpContent.
 */
namespace ElteVan.Domain.Services.Implementations
{
	using System.Net.Http;
    
    public static class HttpRestHelpers
    {
        public static HttpContent ToHttpContent<T> (this T obj)
        {
           	return new ObjectToHttpContent (obj).getHttpContent();
        }
    }
}
