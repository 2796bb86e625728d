/*
 * Exercises the Domain services and the auth store directly, with no UI, through the container
 * that TestApp.Init sets up. Await turns a service's callback into a blocking wait. LoopbackServer
 * answers each request with the next scripted (delay, status, body) entry and counts the requests.
 * Tests that change shared statics, such as network availability, the timeout constant and
 * MessagingCenter subscriptions, put them back in finally blocks, because every other test in the
 * process sees the same values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Implementations;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// The rules the Domain services rest on. One class, so the tests that listen on the back end's
	/// address run one at a time.
	/// </summary>
	public class CoreServiceTests
	{
		public CoreServiceTests ()
		{
			TestApp.Init ();
		}

		/// <summary>
		/// start gets SetResult as its callback. If nothing calls it within 15 seconds, the test
		/// fails with "no callback" instead of hanging.
		/// </summary>
		static T Await<T> (Action<Action<T>> start)
		{
			var done = new TaskCompletionSource<T> ();
			start (done.SetResult);
			Assert.True (done.Task.Wait (15000), "no callback");
			return done.Task.Result;
		}

		[Fact]
		public void NoNetworkGivesError9999WithoutARequest ()
		{
			// With the network reported down, the service answers with error 9999 by itself. The
			// server's request count of 0 shows that nothing was sent.
			TestApp.NetworkAvailable = false;
			try {
				using (var server = new LoopbackServer ((0, 200, "{\"Successful\":true}"))) {
					var response = Await<DomainPayloadResponse<List<BusinessDetails>>> (done =>
						App.Container.Resolve<IBusinessService> ().GetBusinesses ("b", null, BusinessSort.Name, ListSortDirection.Ascending, 0, 1, done, ex => throw ex));
					Assert.Equal (DomainResponseCode.Error, response.Code);
					Assert.Equal (9999, response.ErrorCode);
					Assert.Equal (0, server.Requests);
				}
			} finally {
				TestApp.NetworkAvailable = true;
			}
		}

		[Fact]
		public void PolymorphicConvertersReadEachSubtype ()
		{
			// Each list mixes subtypes. ActionType and Type choose by number. Activities are
			// chosen by which fields are present: Name alone, Points, or Points with RewardID.
			// Profile fields are chosen by the nested Definition.FieldType.
			var rewards = JsonConvert.DeserializeObject<List<ActionReward>> ("[{\"ActionType\":0,\"Points\":5},{\"ActionType\":1,\"Reward\":{}}]");
			Assert.IsType<ActionPointReward> (rewards [0]);
			Assert.IsType<ActionStoreItemReward> (rewards [1]);

			var pushes = JsonConvert.DeserializeObject<List<PushAction>> ("[{\"Type\":0,\"Navigation\":2},{\"Type\":1,\"Message\":\"hi\"}]");
			Assert.IsType<PushNavigationAction> (pushes [0]);
			Assert.Equal ("hi", Assert.IsType<PushMessage> (pushes [1]).Message);

			var activities = JsonConvert.DeserializeObject<List<MemberActivity>> ("[{\"Name\":\"a\"},{\"Points\":3},{\"Points\":3,\"RewardID\":\"r\"}]");
			Assert.IsType<MemberRedemptionActivity> (activities [0]);
			Assert.IsType<MemberPointsActivity> (activities [1]);
			Assert.IsType<MemberRewardActivity> (activities [2]);

			var fields = JsonConvert.DeserializeObject<List<ProfileField>> ("[{\"Definition\":{\"FieldType\":0}},{\"Definition\":{\"FieldType\":1}},{\"Definition\":{\"FieldType\":2,\"Pairs\":{\"a\":\"A\"}}}]");
			Assert.IsType<TextProfileField> (fields [0].Definition);
			Assert.IsType<DateProfileField> (fields [1].Definition);
			Assert.IsType<OptionProfileField> (fields [2].Definition);
		}

		[Fact]
		public void AuthTokensPersistAcrossRestartAndAreDestroyed ()
		{
			// The access level of 128 arrives only in this admin response; the later plain
			// response carries none.
			var auth = new AuthService ();
			auth.SetTokens (new AdminAuthResponse { AccessToken = "t1", RefreshToken = "r1", UserID = "u1", BusinessID = "b", AccessLevel = 128 });

			// A new service reads the persisted credential, and a reissued token keeps its access level.
			var restarted = new AuthService ();
			// A reissued token replaces t1 with t2 but keeps the level. Fresh instances read both
			// back, which shows they were persisted.
			restarted.SetTokens (new AuthResponse { AccessToken = "t2", UserID = "u1", WasAuthReissued = true });
			Assert.Equal ("t2", new AuthService ().AccessToken);
			Assert.Equal (128u, new AuthService ().AccessLevel);

			// A new instance also reads null afterwards, so destroying the tokens clears the
			// persisted copy too.
			restarted.DestoryAllTokens ();
			Assert.Null (restarted.AccessToken);
			Assert.Null (new AuthService ().AccessToken);
		}

		[Fact]
		public void CheckInIsRetriedAfterATimeout ()
		{
			var timeout = Constants.TimeoutInMilliseconds;
			// The first scripted reply is delayed 3000 ms against a 300 ms timeout, so the first
			// attempt times out. The retry gets the second reply, which gives a payload ID of c1
			// and a count of 2 requests.
			Constants.TimeoutInMilliseconds = 300;
			try {
				using (var server = new LoopbackServer ((3000, 200, "{}"), (0, 200, "{\"Successful\":true,\"CheckInId\":\"c1\"}"))) {
					var response = Await<DomainPayloadResponse<Tuple<PushAction, string>>> (done =>
						App.Container.Resolve<IProgramMemberActivityService> ().BeaconCheckInOut (new Beacon { RetailerID = "b" }, "p", 0, 0, false, done, ex => throw ex));
					Assert.Equal (DomainResponseCode.Success, response.Code);
					Assert.Equal ("c1", response.Payload.Item2);
					Assert.Equal (2, server.Requests);
				}
			} finally {
				Constants.TimeoutInMilliseconds = timeout;
			}
		}

		[Fact]
		public void A401ReplyReachesAPIError ()
		{
			// Both tokens are set before Signout runs. Its request gets the 401 reply, which
			// reaches the APIError subscriber with the status as ErrorCode and the body as
			// Message.
			App.Container.Resolve<IAuthService> ().SetTokens (new AuthResponse { AccessToken = "bad", UserID = "u1", WasAuthReissued = true });
			App.Container.Resolve<IPushTokenStorage> ().SetToken ("push");
			var subscriber = new object ();
			try {
				using (new LoopbackServer ((0, 401, "expired"))) {
					var error = Await<DomainResponse> (done => {
						// The subscription is made before Signout inside the same start action, so
						// the message can't be published before anyone is listening.
						MessagingCenter.Subscribe<object, DomainResponse> (subscriber, Constants.APIError, (sender, r) => done (r));
						App.Container.Resolve<IUserAccountServiceV2> ().Signout ();
					});
					Assert.Equal (401, error.ErrorCode);
					Assert.Equal ("expired", error.Message);
					// Signout destroys the tokens in the same main-thread step, after the message.
					Forms.Invoke (() => { });
				}
			} finally {
				// Removed in finally so that API errors in later tests don't call into this
				// finished test.
				MessagingCenter.Unsubscribe<object, DomainResponse> (subscriber, Constants.APIError);
			}
		}

		[Fact]
		public void SigningOutWhenTheUnregisterTimesOutStillDestroysTheTokens ()
		{
			var auth = App.Container.Resolve<IAuthService> ();
			auth.SetTokens (new AuthResponse { AccessToken = "t", UserID = "u1", WasAuthReissued = true });
			App.Container.Resolve<IPushTokenStorage> ().SetToken ("push");
			var timeout = Constants.TimeoutInMilliseconds;
			// The only reply is delayed well past the 300 ms timeout. SpinUntil then polls for up
			// to 5 seconds until the access token is null, which shows the sign-out completes even
			// though its request failed.
			Constants.TimeoutInMilliseconds = 300;
			try {
				using (new LoopbackServer ((3000, 200, "{}"))) {
					App.Container.Resolve<IUserAccountServiceV2> ().Signout ();
					Assert.True (System.Threading.SpinWait.SpinUntil (() => auth.AccessToken == null, 5000), "the tokens are still there");
				}
			} finally {
				Constants.TimeoutInMilliseconds = timeout;
			}
		}
	}
}
