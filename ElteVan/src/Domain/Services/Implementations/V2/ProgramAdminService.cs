/*
 * Sends beacon admin calls (search, set location, set message) to the web API. Each public method
 * wraps its work in a closure handed to QueueTask and returns what QueueTask returns. The closure
 * builds a request with the business and program IDs plus the user ID and access token from
 * AuthService. It posts the request through RequestHandler and maps the reply to a DomainResponse
 * passed to onFinish. Exceptions inside the closure, including ones thrown by onFinish, go to
 * onError when it is set.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.GUI;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.Domain.Services.Implementations.V2
{
    public class ProgramAdminService : ServiceBase, IProgramAdminService
    {
        IAuthService _authService;
        public IAuthService AuthService
        {
            get
            {
                // Resolved from App.Container on first read, so the container must be built before
                // a request runs.
                if (_authService == null)
                {
                    _authService = App.Container.Resolve<IAuthService>();
                }
                return _authService;
            }

            set
            {
                // Only the first assignment sticks; once a service is set, or resolved by a read,
                // later sets are ignored.
                if (_authService == null)
                {
                    _authService = value;
                }
            }
        }
        public bool BeaconSearch(string businessID, string programID, BeaconSearchDTO search, int pageNum, int itemsPerPage, Action<DomainPayloadResponse<List<Beacon>>> onFinish, Action<Exception> onError)
        {
            Func<bool> task = () =>
            {
                try
                {

                    // Skip is itemsPerPage times pageNum, so pages count from zero: page 2 at 20
                    // per page skips 40 and takes 20.
                    var request = new BeaconSearchRequest()
                    {
                        BusinessID = businessID,
                        ProgramID = programID,
                        UserID = this.AuthService.UserID,
                        AccessToken = this.AuthService.AccessToken,
                        Search = search,
                        Skip = itemsPerPage * pageNum,
                        Take = itemsPerPage
                    };

                    // The endpoint URL is fetched from ApiUrls on every call.
                    var url = ApiUrls.SearchBeacon().ToString();

                    var requestHandler = new RequestHandler();
                    var jsonResponse = requestHandler.Post<BeaconSearchRequest, BeaconSearchResponse>(url, request.ToHttpContent<BeaconSearchRequest>());

                    // Anything other than a true Successful flag takes the error branch.
                    if (jsonResponse.Successful == true)
                    {
                        var result = new DomainPayloadResponse<List<Beacon>>
                        {
                            Code = DomainResponseCode.Success,
                            Payload = jsonResponse.Beacons
                        };

                        onFinish(result);
                    }
                    else
                    {
                        // Server errors still arrive through onFinish, not onError, with a null
                        // payload and ErrorCode -1 when the server sent none.
                        var result = new DomainPayloadResponse<List<Beacon>>
                        {
                            Code = DomainResponseCode.Error,
                            ErrorCode = (jsonResponse.ErrorCode.HasValue) ? jsonResponse.ErrorCode.Value : -1,
                            Payload = null,
                            Message = jsonResponse.ErrorMessage
                        };

                        onFinish(result);
                    }

                }
                catch (Exception e1)
                {
                    // Without onError the exception is dropped. A null onFinish also lands here as
                    // a NullReferenceException.
                    if (onError != null)
                    {
                        onError(e1);
                    }
                }
                // The closure returns true whether the call succeeded, failed or threw; outcomes
                // travel only through the callbacks.
                return true;
            };

            return QueueTask(task);
        }

        public bool SetLocation(string businessID, string programID, string beaconID, string locName, double lat, double lon, Action<DomainResponse> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try {

                    var request = new BeaconSetLocationRequest()
                    {
                        BusinessID = businessID,
                        ProgramID = programID,
                        UserID = this.AuthService.UserID,
                        AccessToken = this.AuthService.AccessToken,
                        BeaconID = beaconID,
                        LocationName = locName,
                        Latitude = lat,
                        Longitude = lon
                    };

                    // The reply is read as a plain AuthResponse because only the success flag and
                    // error details are used.
                    var url = ApiUrls.BeaconSetLocation().ToString();

                    var requestHandler = new RequestHandler();
                    var jsonResponse = requestHandler.Post<BeaconSetLocationRequest, AuthResponse>(url, request.ToHttpContent<BeaconSetLocationRequest>());

                    if (jsonResponse.Successful == true)
                    {
                        var result = new DomainResponse
                        {
                            Code = DomainResponseCode.Success
                        };

                        onFinish(result);
                    }
                    else
                    {
                        // Same error mapping as BeaconSearch: ErrorCode falls back to -1.
                        var result = new DomainResponse
                        {
                            Code = DomainResponseCode.Error,
                            ErrorCode = (jsonResponse.ErrorCode.HasValue) ? jsonResponse.ErrorCode.Value : -1,
                            Message = jsonResponse.ErrorMessage
                        };

                        onFinish(result);
                    }

                } catch (Exception e1) {
					if (onError != null) {
						onError (e1);
					}
				}
				return true;
			};

			return QueueTask (task);
		}

        public bool SetMessage(string businessID, string programID, string beaconID, string message, Action<DomainResponse> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try {

                    var request = new BeaconSetMessageRequest()
                    {
                        BusinessID = businessID,
                        ProgramID = programID,
                        UserID = this.AuthService.UserID,
                        AccessToken = this.AuthService.AccessToken,
                        BeaconID = beaconID,
                        Message = message
                    };

                    var url = ApiUrls.BeaconSetMessage().ToString();

                    var requestHandler = new RequestHandler();
                    // Parsed as AuthResponse, like SetLocation; success carries no data back.
                    var jsonResponse = requestHandler.Post<BeaconSetMessageRequest, AuthResponse>(url, request.ToHttpContent<BeaconSetMessageRequest>());

                    if (jsonResponse.Successful == true)
                    {
                        var result = new DomainResponse
                        {
                            Code = DomainResponseCode.Success
                        };

                        onFinish(result);
                    }
                    else
                    {
                        var result = new DomainResponse
                        {
                            Code = DomainResponseCode.Error,
                            ErrorCode = (jsonResponse.ErrorCode.HasValue) ? jsonResponse.ErrorCode.Value : -1,
                            Message = jsonResponse.ErrorMessage
                        };

                        onFinish(result);
                    }
                }
                catch (Exception e1)
                {
					if (onError != null) {
						onError (e1);
					}
				}
				return true;
			};

			return QueueTask (task);
		}

		/// <summary>
		/// Blocks the calling thread for about one second, then runs completion with payload on
		/// that thread. The result of Wait is ignored, so completion runs even if the wait ends at
		/// 1001 ms. Any exception, including one from completion, is only logged through
		/// App.LoggerService.
		/// </summary>
		public void Delay<T> (T payload, Action<T> completion)
		{
			try {		
				var t = Task.Delay (1000);

				t.Wait (1001);

				completion (payload);
			} catch (Exception e) {
				App.LoggerService.WriteMessage ("Something blew up: " + e);
			}
		}


	}
}
