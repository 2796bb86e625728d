/*
 * Builds a query string by appending key=value pairs in call order and joining them with &, with
 * no leading "?". Only values are URL-encoded, so ("q", "a b") gives q=a+b. AddParam returns the
 * builder for chaining.
 */
namespace ElteVan.Domain.Services.Implementations
{
    using System.Collections.Generic;
    using System.Net;
    
    public class QueryStringPath
    {
		private System.Collections.Generic.List <string> _params;

		public QueryStringPath() 
		{
			_params = new System.Collections.Generic.List<string> ();
		}
        
        public QueryStringPath AddParam(string key, string value)
        {
            var urlParam = key + "=" + WebUtility.UrlEncode(value);
            _params.Add(urlParam);
            return this;
        }

        public string GetPath()
        {
            return string.Join("&", _params.ToArray());
        }
    }
}
