using Autofac;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.AlertHandling;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Helpers
{
	/// <summary>
	/// What a tap on a home tile does: opens the tile's target page through the tile's page
	/// presenter; a page that needs an account asks the signed-out user to sign in instead.
	/// </summary>
	public static class HomeModelButtonHelper
	{
		public static void HandleClick(HomeCellModel model)
		{
			var page = ViewFactory.GetViewWithType(model.TargetPage) as IPresentationStyle;
			if (page == null || model.PagePresenter == null)
			{
				App.LoggerService.WriteMessage("Can't locate page: " + model.TargetPage);
				return;
			}

			var authPage = page as IAuthPage;
			if (authPage != null && authPage.PageRequiresAuth && !App.Container.Resolve<IUserAccountServiceV2>().UserHasCredentials())
			{
				AppAlerts.ShowLoginAlert();
				return;
			}

			model.PagePresenter.PresentPage(page);
		}
	}
}
