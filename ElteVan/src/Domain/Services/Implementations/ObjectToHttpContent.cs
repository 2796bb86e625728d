/*
 * Holds one object and, on each getHttpContent call, serializes it again with Json.NET default
 * settings into a UTF-8 StringContent labelled application/json.
 */
namespace ElteVan.Domain.Services.Implementations
{
	using System.Net.Http;
    using System.Text;
    using Newtonsoft.Json;
    
    public class ObjectToHttpContent
    {
        private object _obj;
    	private string objectConvertedToHttpContent;
       
        public ObjectToHttpContent(object obj) 
        {
            _obj = obj;
        }

        private void ConvertObject() 
        {
        	objectConvertedToHttpContent = JsonConvert.SerializeObject (_obj);
        }
        
        public HttpContent getHttpContent() 
        {
        	ConvertObject ();
        	return new StringContent (objectConvertedToHttpContent, Encoding.UTF8, "application/json");
        }
    }
}
