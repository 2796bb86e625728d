/*
 * Signs the user out by ending the Google session first, then signing out of the app's user
 * account service.
 */
using Autofac;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Helpers
{
	public static class LoginHelper
	{
		public static void DestroyUserCredentials()
		{
			App.Container.Resolve<IGoogleSignOn>().LogoutGoogle();
			App.Container.Resolve<IUserAccountServiceV2>().Signout();
		}
	}
}
