/*
 * Sends blocking HTTP calls to the API and fills a SimpleResponse subtype. Each public method
 * first asks the container's INetworkConnectionService; when offline, it returns a new response
 * marked unsuccessful with NetworkConnectionUnavailable and sends nothing. Otherwise it builds a
 * fresh HttpClient and starts the call. HandleRequest then waits up to Timeout milliseconds and
 * fills the response from a successful body, or from the status code and error text. Timeouts and
 * transport failures reach the caller as exceptions.
 */
namespace ElteVan.Domain.Services.Implementations
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using GUI.Helpers;
    using Contracts = GUI.Services.Contracts;
    using ElteVan.Domain.Services.Implementations.V2.Response;
    using Newtonsoft.Json;
    using Autofac;
    using Xamarin;

    public class RequestHandler
    {
        #region Constructor

        public RequestHandler()
        {
            // Timeout is copied once from Constants (60000 ms), so later changes to that field
            // don't reach this instance.
            Timeout = Constants.TimeoutInMilliseconds;
            BaseUri = ApiUrls.BaseAddress().ToString();
        }

        #endregion

        #region Properties

        protected int Timeout { get; set; }

        protected string BaseUri { get; set; }

        #endregion

        #region Public Method(s)

        public T Get<T>(QueryStringPath request) where T : SimpleResponse, new()
        {
            // The joined parameters become the whole relative path, resolved against the client's
            // base address.
            return this.Get<T>(request.GetPath());
        }

        public T Get<T>(string path, JsonSerializerSettings settings = null) where T : SimpleResponse, new()
        {
        	App.LoggerService.WriteMessage(path);
            // Created up front so the offline branch has something to return; HandleRequest
            // replaces it through ref once a reply arrives.
            T response = new T();
            if(App.Container.Resolve<Contracts.INetworkConnectionService>().IsNetworkAvailable() == false)
            {
                response.ErrorCode = ErrorCodes.NetworkConnectionUnavailable;
                response.Successful = false;
                return response;
            }

            try
            {
                // Disposed when HandleRequest returns; because HandleRequest blocks, the reply is
                // fully read before then unless the wait timed out.
                using (var client = GetClient())
                {
                    var responseTask = client.GetAsync(path);
                	this.HandleRequest<T>(responseTask, ref response, settings);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return response;
        }

        /// <summary>
        /// Helper method to wrap call to POST endpoint by encapsulating objects in HttpContent
        /// </summary>
        /// <typeparam name="TIn">Input object to POST API</typeparam>
        /// <typeparam name="TOut">Output object from API</typeparam>
        /// <param name="path">API route</param>
        /// <param name="input">API's input object</param>
        public TOut Post<TIn, TOut>(string path, HttpContent input, JsonSerializerSettings settings = null) where TOut : SimpleResponse, new()
        {
        	App.LoggerService.WriteMessage($"\nPOST: {path}\n");
        	
            TOut response = new TOut();
            if(App.Container.Resolve<Contracts.INetworkConnectionService>().IsNetworkAvailable() == false)
            {
                response.ErrorCode = ErrorCodes.NetworkConnectionUnavailable;
                response.Successful = false;
                return response;
            }

            try
            {
                using (var client = GetClient())
                {
                    var responseTask = client.PostAsync(path, input);
                	this.HandleRequest<TOut>(responseTask, ref response, settings);
                }
            }
            catch (Exception ex)
            {
            	// Unlike the other verbs, failures here are reported to Insights with the request
            	// path before being rethrown.
            	var data = new System.Collections.Generic.Dictionary<string, string>();
            	data.Add("path", path);
                Insights.Report(ex, data, Xamarin.Insights.Severity.Warning);
                throw ex;
            }

            return response;
        }

        public TOut Put<TIn, TOut>(string path, HttpContent input) where TOut : SimpleResponse, new()
        {
        	App.LoggerService.WriteMessage("PUT: " + path);
        	
            TOut response = new TOut();
            if(App.Container.Resolve<Contracts.INetworkConnectionService>().IsNetworkAvailable() == false)
            {
                response.ErrorCode = ErrorCodes.NetworkConnectionUnavailable;
                response.Successful = false;
                return response;
            }

            try
            {
                using (var client = GetClient())
                {
                    var responseTask = client.PutAsync(path, input);
                    // No serializer settings are passed, so PUT and DELETE replies always
                    // deserialize with Json.NET defaults.
                    this.HandleRequest<TOut>(responseTask, ref response);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return response;
        }

        public T Delete<T>(QueryStringPath request) where T : SimpleResponse, new()
        {
            return this.Delete<T>(request.GetPath());
        }

        public T Delete<T>(string path) where T : SimpleResponse, new()
        {
            // Delete writes nothing to the log, unlike the other verbs.
            T response = new T();
            if (App.Container.Resolve<Contracts.INetworkConnectionService>().IsNetworkAvailable() == false)
            {
                response.ErrorCode = ErrorCodes.NetworkConnectionUnavailable;
                response.Successful = false;
                return response;
            }

            try
            {
                using (var client = GetClient())
                {
                    var responseTask = client.DeleteAsync(path);
                    this.HandleRequest<T>(responseTask, ref response);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return response;
        }

        #endregion

        #region Private Method(s)

        private void HandleRequest<T>(Task<HttpResponseMessage> responseTask, ref T response, JsonSerializerSettings settings = null) where T : SimpleResponse, new()
        {
            try
            {
                // Blocks for at most Timeout ms (60 s by default), under HttpClient's own
                // 100-second default. A slow reply therefore surfaces here as an
                // AggregateException wrapping TimeoutException, and a faulted task also makes Wait
                // throw AggregateException.
                var isComplete = responseTask.Wait(this.Timeout);
                if (!isComplete)
                {
                    throw new AggregateException(
                        new[]
                        {
                            new TimeoutException()
                        });
                }

                var result = responseTask.Result;
                // On a 2xx status, the body is read synchronously, logged, and deserialized into a
                // new T that replaces the caller's response. Successful and ErrorCode then come
                // from the JSON, not from this method.
                if (result.IsSuccessStatusCode)
                {
                    var stringContentTask = result.Content.ReadAsStringAsync();
                    stringContentTask.Wait();
					App.LoggerService.WriteMessage(stringContentTask.Result);

                    if(settings == null)
                    {
                        response = JsonConvert.DeserializeObject<T>(stringContentTask.Result);
                    }
                    else
                    {
                        response = JsonConvert.DeserializeObject<T>(stringContentTask.Result, settings);
                    }
                }
                else
                {
                    // On any other status, a fresh T is marked unsuccessful, with ErrorCode set to
                    // the numeric status (e.g. 404) and ErrorMessage set to the raw body text.
                    response = new T();
                    response.Successful = false;
                    response.ErrorCode = (int)result.StatusCode;
                	var errorContentTask = result.Content.ReadAsStringAsync();
                	errorContentTask.Wait();
                    response.ErrorMessage = errorContentTask.Result;
                }
            }
            catch (AggregateException ex)
            {
                throw ex;
            }
        }

        private HttpClient GetClient()
        {
            // A new client for every request, which the caller disposes. Default headers are
            // cleared and an Accept of application/json is added, so each request asks for JSON.
            var client = new HttpClient();
            client.BaseAddress = new Uri(ApiUrls.BaseAddress());
            
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            return client;
        }

        #endregion Private Method(s)
    }
}
