/*
 * Sends a member's loyalty-program requests to the backend and reports each result through the
 * caller's onFinish and onError callbacks. The requests cover the program overview, activity,
 * points codes, rewards, messages, beacon check-ins, the leaderboard and reward history. Most
 * public methods build a request DTO inside a closure, post it with a new RequestHandler to a URL
 * from ApiUrls, and hand the closure to QueueTask; GetRewardHistory uses SpawnTask instead. On a
 * successful response most of them pass the response to AuthService.SetTokens, and a failed
 * response becomes DomainResponseCode.Error, with ErrorCode set to -1 when the server sends none.
 * Shared state is the lazily resolved auth service and a static counter that limits beacon
 * check-in retries across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms;
using Autofac;
using System.Threading.Tasks;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.Domain.Services.Implementations.V2.Response;
using Newtonsoft.Json;
using ElteVan.GUI.Helpers;
using NodaTime.Serialization.JsonNet;
using NodaTime;
using NodaTime.Text;
using ElteVan.Domain.DTO.Core;

namespace ElteVan.Domain.Services.Implementations.V2
{
	public class ProgramMemberActivityService : ServiceBase, IProgramMemberActivityService
	{
		/// <summary>
		/// Cached auth service. It is filled either through the AuthService setter or on first read
		/// from App.Container.
		/// </summary>
		private IAuthService _authService;
		/// <summary>
		/// Static, so one count is shared by every instance. It counts consecutive timed-out beacon
		/// check-ins and is set back to zero whenever a check-in closure ends without asking to be
		/// retried.
		/// </summary>
		private static int _checkinAttemptCount = 0;


		public ProgramMemberActivityService()
		{}

		/// <summary>
		/// The getter resolves IAuthService from the container only when nothing has been assigned
		/// yet, so a value set through the setter takes precedence. DeleteMessages and
		/// BeaconCheckInOut bypass this property and resolve from the container themselves.
		/// </summary>
		public IAuthService AuthService
		{
			get
			{
				if (_authService == null)
				{
					_authService = App.Container.Resolve<IAuthService>();
				}
				return _authService;
			}
			set
			{
				_authService = value;
			}
		}

		#region ProgramMemberActivityService

		/// <summary>
		/// Requests the member overview for one program, sending the user's optional position and
		/// distance units. On success the payload pairs the server's Overview with its Rewards
		/// array.
		/// </summary>
		public bool GetOverview(string businessID, string programID, double? userLatitude, double? userLongitude, DistanceUOMSystem units, Action<DomainPayloadResponse<Tuple<RewardMember, ActionReward[]>>> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try
				{
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();

					BusinessRequestWithAuth requestDTO = new BusinessRequestWithAuth ();
					requestDTO.BusinessID = businessID;
					// Tokens and user ID are read inside the closure, so they reflect the auth
					// state when the queued task runs, not when GetOverview was called.
					requestDTO.AccessToken = this.AuthService.AccessToken;
					requestDTO.UserID = this.AuthService.UserID;
					requestDTO.ProgramID = programID;
					requestDTO.UserLatitude = userLatitude;
					requestDTO.UserLongitude = userLongitude;
					requestDTO.DistanceUOMSystem = units;

					Uri uri = ApiUrls.GetOverview();

					var httpUrlString = uri.ToString();

					// Only this method passes NodaTime-aware serializer settings (Tzdb time zones)
					// to the handler; the other requests here pass null.
					var jsonSettings = new JsonSerializerSettings();
					jsonSettings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);
					var customRequestHandler = new RequestHandler();
					OverviewResponse getOverviewResponseDTO = customRequestHandler.Post<BusinessRequestWithAuth, OverviewResponse>(httpUrlString, requestDTO.ToHttpContent<BusinessRequestWithAuth>(), jsonSettings);

					if (getOverviewResponseDTO.Successful)
					{
						// Stored tokens are replaced only on success. An error response leaves the
						// current tokens as they were.
						AuthService.SetTokens(getOverviewResponseDTO);

						Tuple<RewardMember, ActionReward[]> result = new Tuple<RewardMember, ActionReward[]>(getOverviewResponseDTO.Overview, getOverviewResponseDTO.Rewards);

						onFinish(new DomainPayloadResponse<Tuple<RewardMember, ActionReward[]>>
							{
								Code = DomainResponseCode.Success,
								Payload = result
							});
					}
					else
					{

						// The error result carries no payload, only the server's message and code.
						// For example, a response without an ErrorCode yields ErrorCode -1.
						onFinish (new DomainPayloadResponse<Tuple<RewardMember, ActionReward[]>> {
								Code = DomainResponseCode.Error,
								ErrorCode = getOverviewResponseDTO.ErrorCode.HasValue ? getOverviewResponseDTO.ErrorCode.Value : -1,
								Message = getOverviewResponseDTO.ErrorMessage,
								Payload = null
						});

					}


					// The closure returns true after either a success or a server error. False is
					// returned only when an exception was thrown and passed to onError.
					return true;
				}
				catch (Exception ex)
				{
					onError(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Fetches one page of member activity. pageNumber is zero-based: page 2 with 10 items per
		/// page gives Skip 20 and Take 10.
		/// </summary>
		public bool GetMemberActivity(string businessID, string programID, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<MemberActivity[]>> onFinish, Action<Exception> onError) {
			Func<bool> task = () =>
			{
				try
				{					
					var httpRestHelper = new RequestHandler();
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();

					var requestDTO = new GetMemberActivityRequest ();
					requestDTO.Take = itemsPerPage;
					requestDTO.Skip = pageNumber * itemsPerPage;
					requestDTO.ProgramID = programID;
					requestDTO.BusinessID = businessID;
					requestDTO.AccessToken = this.AuthService.AccessToken;
					requestDTO.UserID = this.AuthService.UserID;
					// The device's push token is sent as MobileDeviceKey along with the user
					// credentials.
					requestDTO.MobileDeviceKey = pushTokenStorage.GetToken();

					Uri uri = ApiUrls.MemberActivity();					
					var memberActivityHttpUrl = uri.ToString();
					var responseObj = httpRestHelper.Post<GetMemberActivityRequest, MemberActivityResponse>(memberActivityHttpUrl, requestDTO.ToHttpContent<GetMemberActivityRequest>(), null);

					if (responseObj.Successful)
					{
						AuthService.SetTokens(responseObj);

						onFinish(new DomainPayloadResponse<MemberActivity[]> 
							{
								Payload = responseObj.Activities, 
								Code = DomainResponseCode.Success
							});
					}
					else
					{
						// Unlike GetOverview, the error result still carries whatever Activities
						// the server returned, which may be null.
						var response = new DomainPayloadResponse<MemberActivity[]>
						{
							Code = DomainResponseCode.Error,
							ErrorCode = responseObj.ErrorCode.HasValue ? responseObj.ErrorCode.Value : -1,
							Message = responseObj.ErrorMessage,
							Payload = responseObj.Activities
						};

						onFinish(response);
					}

					return true;
				}
				catch(Exception ex)
				{
					onError(ex);
					return false;
				}
			};

			return QueueTask(task);
		}


		/// <summary>
		/// Submits a code of the given type and source to earn points. On success the payload pairs
		/// the server's Message with its Reward list.
		/// </summary>
		public bool GetPoints(string businessID, string programID, string code, CodeType type, CodeSource source, Action<DomainPayloadResponse<Tuple<string, List<ActionReward>>>> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try
				{

					GetPointsRequest requestObject = new GetPointsRequest();
					requestObject.AccessToken = this.AuthService.AccessToken;
					requestObject.UserID = this.AuthService.UserID;
					requestObject.Code = code;
					requestObject.CodeType = type;
					requestObject.BusinessID = businessID;
					requestObject.ProgramID = programID;
					requestObject.CodeSource = source;

					Uri uri = ApiUrls.GetPoints();					
					var getPointsUrl = uri.ToString();
					var content = requestObject.ToHttpContent<GetPointsRequest>();
					// The request content is written to the app logger before posting.
					App.LoggerService.WriteMessage(content.ToString());

					var customRequestHandler = new RequestHandler();
					GetPointsResponse getPointsResponse = customRequestHandler.Post<GetPointsRequest, GetPointsResponse>(getPointsUrl, content, null);

					if (getPointsResponse.Successful)
					{
						AuthService.SetTokens(getPointsResponse);
						onFinish(new DomainPayloadResponse<Tuple<string, List<ActionReward>>>
							{
								Code = DomainResponseCode.Success,
								Payload = new Tuple<string, List<ActionReward>>(getPointsResponse.Message, getPointsResponse.Reward)
							});
					}
					else
					{
						// On failure the payload is still built from the response's Message and
						// Reward, so the caller can show server text alongside the error message.
						onFinish(new DomainPayloadResponse<Tuple<string, List<ActionReward>>>
							{
								Code = DomainResponseCode.Error,
								ErrorCode = getPointsResponse.ErrorCode.HasValue ? getPointsResponse.ErrorCode.Value : -1,
								Message = getPointsResponse.ErrorMessage,
								Payload = new Tuple<string, List<ActionReward>>(getPointsResponse.Message, getPointsResponse.Reward)
							});
					}

					return true;
				}
				catch(Exception ex)
				{
					onError(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Fetches one page of the member's purchased rewards. The payload tuple holds the Rewards
		/// list, then AvailablePoints, then TotalPoints.
		/// </summary>
		public bool MyRewards(string businessID, string programID, int pageNumber, int messagesPerPage, Action<DomainPayloadResponse<Tuple<List<PurchasedReward>, int, int>>> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try
				{
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();
					MyRewardsRequest requestObject = new MyRewardsRequest();
					requestObject.Take = messagesPerPage;
					// Zero-based paging: page 0 with 15 per page gives Skip 0, and page 1 gives
					// Skip 15.
					requestObject.Skip = messagesPerPage * pageNumber;
					requestObject.BusinessID = businessID;
					requestObject.ProgramID = programID;
					requestObject.AccessToken = this.AuthService.AccessToken;
					requestObject.UserID = this.AuthService.UserID;
					requestObject.MobileDeviceKey = pushTokenStorage.GetToken();

					var content = requestObject.ToHttpContent<MyRewardsRequest>();

					Uri uri = ApiUrls.MyRewards();					
					var myrewardsUrl = uri.ToString();

					var customRequestHandler = new RequestHandler();
					RewardsResponse myRewardsResponse = customRequestHandler.Post<MyRewardsRequest, RewardsResponse>(myrewardsUrl, content, null);

					if (myRewardsResponse.Successful)
					{
						AuthService.SetTokens(myRewardsResponse);

						Tuple<List<PurchasedReward>, int, int> result = new Tuple<List<PurchasedReward>, int, int>(myRewardsResponse.Rewards, myRewardsResponse.AvailablePoints, myRewardsResponse.TotalPoints);
						onFinish(new DomainPayloadResponse<Tuple<List<PurchasedReward>, int, int>>
							{
								Code = DomainResponseCode.Success,
								Payload = result
							});

					}
					else
					{
						onFinish(new DomainPayloadResponse<Tuple<List<PurchasedReward>, int, int>>
							{
								Code = DomainResponseCode.Error,
								ErrorCode = myRewardsResponse.ErrorCode.HasValue ? myRewardsResponse.ErrorCode.Value : -1,
								Message = myRewardsResponse.ErrorMessage,
								Payload = null
							});
					}

					return true;
				}
				catch(Exception ex)
				{
					onError(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Buys a reward in the given quantity, with the shipping address passed through unchanged.
		/// The reward's ID, XID and Price are copied from item.
		/// </summary>
		public bool PurchaseReward(string businessID, string programID, RewardItem item,  Address shippingAddress, int quantity, Action<DomainPayloadResponse<PurchasedReward>> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try
				{
					PurchaseRewardRequest requestObject = new PurchaseRewardRequest();
					requestObject.AccessToken = this.AuthService.AccessToken;
					requestObject.UserID = this.AuthService.UserID;
					requestObject.BusinessID = businessID;
					requestObject.ProgramID = programID;
					requestObject.Quantity = quantity;
					requestObject.ShippingAddress = shippingAddress;
					// A null item throws here, inside the try, so the exception reaches onError
					// rather than the caller of PurchaseReward.
					requestObject.RewardID = item.ID;
					requestObject.RewardXID = item.XID;
					requestObject.Price = item.Price;

					Uri uri = ApiUrls.PurchaseReward();
					var purchaseRewardUrl = uri.ToString();

					var content = requestObject.ToHttpContent<PurchaseRewardRequest>();

					var customRequestHandler = new RequestHandler();
					PurchaseRewardResponse purchaseRewardResponse = customRequestHandler.Post<PurchaseRewardRequest, PurchaseRewardResponse>(purchaseRewardUrl, content, null);

					if (purchaseRewardResponse.Successful)
					{
						AuthService.SetTokens(purchaseRewardResponse);
						onFinish(new DomainPayloadResponse<PurchasedReward>
							{
								Code = DomainResponseCode.Success, 
								Payload = purchaseRewardResponse.Reward
							});

					}
					else
					{

						onFinish(new DomainPayloadResponse<PurchasedReward>
							{
								Code = DomainResponseCode.Error,
								ErrorCode = purchaseRewardResponse.ErrorCode.HasValue ? purchaseRewardResponse.ErrorCode.Value : -1,
								Message = purchaseRewardResponse.ErrorMessage,
								Payload = purchaseRewardResponse.Reward
							});
					}

					return true;
				}
				catch(Exception ex)
				{
					onError(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Claims a reward by ID using the same request and response types as a purchase. Only the
		/// IDs, credentials and device key are set, so quantity, price and address keep their
		/// defaults.
		/// </summary>
		public bool ClaimReward(string businessID, string programID, string rewardID, Action<DomainPayloadResponse<PurchasedReward>> onFinish, Action<Exception> onError)
		{
			Func<bool> task = () =>
			{
				try
				{
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();
					PurchaseRewardRequest requestObject = new PurchaseRewardRequest();
					requestObject.BusinessID = businessID;
					requestObject.ProgramID = programID;
					requestObject.RewardID = rewardID;
					requestObject.AccessToken = this.AuthService.AccessToken;
					requestObject.UserID = this.AuthService.UserID;
					requestObject.MobileDeviceKey = pushTokenStorage.GetToken();

					Uri uri = ApiUrls.ClaimReward();					
					var claimRewardUrl = uri.ToString();

					var customRequestHandler = new RequestHandler();
					PurchaseRewardResponse claimRewardResponse = customRequestHandler.Post<PurchaseRewardRequest, PurchaseRewardResponse>(claimRewardUrl, requestObject.ToHttpContent<PurchaseRewardRequest>(), null);
					if (claimRewardResponse.Successful)
					{
						AuthService.SetTokens(claimRewardResponse);
						onFinish(new DomainPayloadResponse<PurchasedReward>
							{
								Code = DomainResponseCode.Success,
								Payload = claimRewardResponse.Reward
							});

					}
					else
					{
						onFinish(new DomainPayloadResponse<PurchasedReward>
							{
								Code = DomainResponseCode.Error,
								ErrorCode = claimRewardResponse.ErrorCode.HasValue ? claimRewardResponse.ErrorCode.Value : -1,
								Message = claimRewardResponse.ErrorMessage,
								Payload = claimRewardResponse.Reward
							});
					}

					return true;
				}
				catch(Exception ex)
				{
					onError(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Fetches one page of messages with a filter. mostRecent and newsTypes are optional, and
		/// newsTypes is sent as CategoryIDs as given, including when it is null.
		/// </summary>
		public bool GetMessages(string businessID, string programID, int pageNumber, int messagesPerPage, MessageFilter filter, Action<DomainPayloadResponse<Tuple<List<Message>, int, int>>> onFinish, Action<Exception> onError, bool mostRecent = false, List<string> newsTypes = null)
		{    
			Func<bool> task = () =>
			{
				try
				{
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();

					GetMessagesRequest requestObject = new GetMessagesRequest();
					requestObject.UserID = this.AuthService.UserID;
					requestObject.AccessToken = this.AuthService.AccessToken;
					requestObject.BusinessID = businessID;
					requestObject.ProgramID = programID;
					requestObject.Skip = pageNumber * messagesPerPage;
					requestObject.Take = messagesPerPage;
					requestObject.Filter = filter;
					requestObject.MobileDeviceKey = pushTokenStorage.GetToken();
					requestObject.MostRecent = mostRecent;
					requestObject.CategoryIDs = newsTypes;

					Uri uri = ApiUrls.GetMessages();					
					var getMessagesUrl = uri.ToString();

					var customRequestHandler = new RequestHandler();
					var umRes = customRequestHandler.Post<GetMessagesRequest, MessagesResponse>(getMessagesUrl, requestObject.ToHttpContent<GetMessagesRequest>(), null);



					// The tuple of Messages, UnreadRecords and TotalRecords is built before
					// Successful is checked, so both the success and error results carry the
					// counts.
					var results = new Tuple<List<Message>, int, int>(umRes.Messages, umRes.UnreadRecords, umRes.TotalRecords);
					if (umRes.Successful)
					{
						AuthService.SetTokens(umRes);

						onFinish(new DomainPayloadResponse<Tuple<List<Message>, int, int>>
							{
								Payload = results,
								Code = DomainResponseCode.Success
							});


					}
					else
					{
						onFinish(new DomainPayloadResponse<Tuple<List<Message>, int, int>>() { 
							Payload = results,
							Code = DomainResponseCode.Error, 
							ErrorCode = umRes.ErrorCode.HasValue ? umRes.ErrorCode.Value : -1, 
							Message = umRes.ErrorMessage });
					}

					return true;
				}
				catch (Exception ex)
				{
					onError.Invoke(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Deletes the listed messages. Unlike the fetch methods, this one sends the refresh token
		/// too and does not update stored tokens on success.
		/// </summary>
		public bool DeleteMessages (string businessID, string programID, List<string> messageIDs, Action<DomainResponse> onFinish, Action<Exception> onError)
		{		
			Func<bool> task = () =>
			{
				try
				{
					// Resolved from the container directly, so an IAuthService assigned through
					// the AuthService property is not used by this method.
					IAuthService authService = App.Container.Resolve<IAuthService>();
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();

					MessagesActionRequest umReq = new MessagesActionRequest();
					// A null messageIDs throws here inside the try and is reported through
					// onError.
					umReq.MessageIDs = messageIDs.ToArray ();
					umReq.AccessToken = authService.AccessToken;
					umReq.RefreshToken = authService.RefreshToken;
					umReq.UserID = authService.UserID;
					umReq.BusinessID = businessID;
					umReq.ProgramID = programID;
					umReq.MobileDeviceKey = pushTokenStorage.GetToken ();

					Uri uri = ApiUrls.DeleteMessages();					
					var url = uri.ToString();

					var httpRestHelper = new RequestHandler();
					var umRes = httpRestHelper.Post<MessagesActionRequest, SimpleResponse>(url, umReq.ToHttpContent<MessagesActionRequest>(), null);

					if (umRes.Successful)
					{
						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse() { Code = DomainResponseCode.Error, ErrorCode = umRes.ErrorCode.HasValue ? umRes.ErrorCode.Value : -1, Message = umRes.ErrorMessage });
					}

					return true;
				}
				catch (Exception ex)
				{
					onError.Invoke(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Post a beacon check in or check out notification
		/// </summary>
		/// <param name="programID"></param>
		/// <param name="beacon"></param>
		/// <param name="isExit"></param>
		/// <returns><c>true</c>, if check in/out beacon was posted, <c>false</c> otherwise.</returns>
		/// <param name="onFinish">On finish.</param>
		/// <param name="onError">On error.</param>
		public bool BeaconCheckInOut(Beacon beacon, string programID, double userLatitude, double userLongitude, bool isExit
			, Action<DomainPayloadResponse<Tuple<PushAction, string>>> onFinish, Action<Exception> onError)
		{
			// Credentials are read once, when BeaconCheckInOut is called and outside the closure.
			// Every run of the closure, including repeated runs after a timeout, therefore sends
			// the same captured tokens. A failure to resolve the service here reaches the caller
			// directly.
			IAuthService authService = App.Container.Resolve<IAuthService>();
			var userID = authService.UserID;
			var accessToken = authService.AccessToken;
			var refreshToken = authService.RefreshToken;

			Func<bool> task = () =>
			{
				try
				{
					var requestObject = new CheckInOutRequest();
					requestObject.UserID = userID;
					requestObject.AccessToken = accessToken;
					requestObject.RefreshToken = refreshToken;
					requestObject.UserLatitude = userLatitude;
					requestObject.UserLongitude = userLongitude;
					requestObject.IsExit = isExit;
					requestObject.Beacon = beacon;

					// The business ID and check-in ID come from the beacon itself, so a null
					// beacon throws inside the try.
					requestObject.BusinessID = beacon.RetailerID;
					requestObject.CheckInId = beacon.CheckinID;

					Uri uri = ApiUrls.CheckInOut();					
					var url = uri.ToString();

					var customRequestHandler = new RequestHandler();
					CheckInOutResponse checkInOutResponse = customRequestHandler.Post<CheckInOutRequest, CheckInOutResponse>(url, requestObject.ToHttpContent<CheckInOutRequest>(), null);
					if (checkInOutResponse.Successful)
					{
						PushAction action = null;

						// Picks the push action to report. A Navigation push with a positive
						// navPage becomes a navigation action. Otherwise a non-empty message
						// becomes a plain message, and otherwise the action is null. For example,
						// pushType Navigation with navPage 0 and message "Hi" produces a
						// PushMessage.
						if (checkInOutResponse.pushType == PushActionType.Navigation && checkInOutResponse.navPage > 0)
						{
							action = new PushNavigationAction()
							{
								Message = checkInOutResponse.message,
								Navigation = checkInOutResponse.navPage,
                                Identifier = checkInOutResponse.Identifier

							};
						}
						else if (!string.IsNullOrEmpty (checkInOutResponse.message))
						{
							action = new PushMessage()
							{
								Message = checkInOutResponse.message
							};
						} 

						// The server's CheckInId is returned with the action so the caller can
						// keep it for the matching check-out.
						var responseData = new Tuple<PushAction, string>(action, checkInOutResponse.CheckInId);

                        // onFinish and onError may be null for beacon calls; they are checked
                        // before each use, unlike in the other methods.
                        if (onFinish != null)
                        {
                            onFinish(new DomainPayloadResponse<Tuple<PushAction, string>>
                            {
                                Code = DomainResponseCode.Success,
                                Payload = responseData
                            });
                        }
					}
					else
					{
                        if (onFinish != null)
                        {
                            onFinish(new DomainPayloadResponse<Tuple<PushAction, string>>
                                {
                                    Code = DomainResponseCode.Error,
                                    ErrorCode =
                                        checkInOutResponse.ErrorCode.HasValue
                                            ? checkInOutResponse.ErrorCode.Value
                                            : -1,
                                    Message = checkInOutResponse.ErrorMessage,
                                    Payload = null
                                });
                        }
					}
				}
                catch (Exception ex)
                {
                    // A timeout (wrapped in an AggregateException by the request handler) returns
                    // false without reporting, so the queue runs this call again; the counter gives
                    // up after BeaconCheckinAttemptLimit minus one retries. For example, with a
                    // limit of 3, the first two timeouts return false and the third is passed to
                    // onError.
                    if ((ex is TimeoutException || ex.InnerException is TimeoutException) && _checkinAttemptCount < Constants.BeaconCheckinAttemptLimit - 1)
                    {
                        _checkinAttemptCount++;
                        return false;
                    }
                    else
                    {
                        // Non-timeout exceptions, and the timeout that reaches the limit, fall
                        // through to the reset below and return true. So unlike the other methods,
                        // a reported exception here does not return false.
                        if(onError != null)
                        {
                            onError(ex);
                        }
                    }
                }

                // Reached after success, a server error or a reported exception, so the next
                // check-in starts counting timeouts from zero.
                _checkinAttemptCount = 0;
                return true;
            };

			// The same constant bounds both the counter check in the catch and the value given to
			// QueueTask, so the two stay in step.
			return QueueTask(task, Constants.BeaconCheckinAttemptLimit, 2000);
		}

		/// <summary>
		/// Fetches one page of the leaderboard, optionally from a start date, using the same
		/// zero-based Skip and Take paging as the other list requests.
		/// </summary>
		public bool GetLeaderboard(string businessID, string programID, DateTime? start, UserAccount currentUser, int pageNumber, int countPerPage, Action<DomainPayloadResponse<List<LeaderBoardUser>>> onFinish, Action<Exception> onError)
		{			
			Func<bool> task = () =>
			{
				try
				{

					string urlString = ApiUrls.GetLeaderboard ().ToString ();

					var requestObj = new GetLeaderBoardRequest ();
					requestObj.StartDate = start; 
					requestObj.Skip = pageNumber * countPerPage; 
					requestObj.Take = countPerPage; 
					requestObj.UserID = AuthService.UserID;
					requestObj.AccessToken = AuthService.AccessToken;
					requestObj.BusinessID = businessID;
					var content = requestObj.ToHttpContent<GetLeaderBoardRequest> ();

					var requestHandler = new RequestHandler ();
					GetLeaderBoardResponse response = requestHandler.Post<GetLeaderBoardRequest, GetLeaderBoardResponse> (urlString, content, null);
					var retrunObj = new DomainPayloadResponse<List<LeaderBoardUser>>();					

					if (response.Successful)
					{
						AuthService.SetTokens(response);

						// On the first page only, when both the list and currentUser are present,
						// a row for the current user is put at index 0. Its name is shortened and
						// suffixed " (You)", and its points and member-since date come from the
						// response. With 20 per page, page 0 then holds up to 21 rows.
						if (response.LeaderBoardUsers != null && currentUser != null && pageNumber == 0)
						{
							response.LeaderBoardUsers.Insert(0, new LeaderBoardUser()
								{
									UserName = currentUser.GetUserName(shorten:true) + " (You)", 
									TotalPoints = response.CurrentUserTotalPoints, 
									MemberSince = response.CurrentUserMemberSince, 
									IsCurrentUser=true
								});
						}

						retrunObj.Code = DomainResponseCode.Success;
						// Only this method also sets the Success flag; the other results set only
						// Code.
						retrunObj.Success = true;
						retrunObj.Payload = response.LeaderBoardUsers;

					}
					else
					{

						retrunObj.Code = DomainResponseCode.Error;
						retrunObj.Success = false;
						// The error result still passes along any leaderboard rows the server
						// sent.
						retrunObj.Payload = response.LeaderBoardUsers;
						retrunObj.Message = response.ErrorMessage;
						retrunObj.ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1;
					}

					// One result object is filled by either branch and delivered once here.
					onFinish(retrunObj);
					return true;
				}
				catch (Exception ex)
				{
					onError.Invoke(ex);
					return false;
				}
			};

			return QueueTask(task);
		}

		/// <summary>
		/// Blocks the calling thread for about one second, then calls completion with payload. Any
		/// exception, including one thrown by completion, is logged and not rethrown.
		/// </summary>
		public void Delay<T>(T payload, Action<T> completion)
		{
			try
			{
				var t1 = Task.Delay(1000);
				// Waits at most 1001 ms for the one-second delay task, so the thread is never held
				// much longer than the delay itself.
				t1.Wait(1001);

				completion.Invoke(payload);				
			}
			catch (Exception ex)
			{
				App.LoggerService.WriteMessage("Something blew up: " + ex);
			}
		}

		/// <summary>
		/// Fetches one page of reward history. It is started through SpawnTask with a closure that
		/// returns no value, and stored tokens are not updated from its response.
		/// </summary>
		public bool GetRewardHistory(string businessID, string programID, int pageNumber, int countPerPage, Action<DomainPayloadResponse<List<RewardHistory>>> onFinish, Action<Exception> onError)
		{
			return SpawnTask(() =>
				{
					try
					{
					IPushTokenStorage pushTokenStorage = App.Container.Resolve<IPushTokenStorage>();
					var requestObj = new GetRewardHistoryRequest ();
					requestObj.UserID = AuthService.UserID;
					requestObj.AccessToken = AuthService.AccessToken;
					requestObj.BusinessID = businessID;
					requestObj.ProgramID = programID;
					requestObj.Skip = pageNumber * countPerPage; 
					requestObj.Take = countPerPage; 
					var content = requestObj.ToHttpContent<GetRewardHistoryRequest> ();

					Uri uri = ApiUrls.GetRewardHistory();					
					var rewardHistoryUrl = uri.ToString();

					var requestHandler = new RequestHandler ();
					GetRewardHistoryResponse response = requestHandler.Post<GetRewardHistoryRequest, GetRewardHistoryResponse>(rewardHistoryUrl, content, null);

					if (response.Successful)
					{
						// On success the payload is the server's RewardHistory list as returned,
						// which may be null.
						onFinish(new DomainPayloadResponse<List<RewardHistory>> {Payload = response.RewardHistory, Code = DomainResponseCode.Success});
					}
					else
					{
						onFinish (new DomainPayloadResponse<List<RewardHistory>>
							{
								Code = DomainResponseCode.Error,
								ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
								Message = response.ErrorMessage,
								Payload = response.RewardHistory
							});

						}
					}
					catch (Exception ex)
					{
						// Any exception while building, posting or handling the request is passed
						// to onError; nothing is returned to signal failure.
						onError.Invoke(ex);}
				});
		}


		#endregion
	}


}
