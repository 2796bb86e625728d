/*
 * Service exposing a single Rate operation that takes no arguments and returns nothing.
 */
namespace ElteVan.GUI.Services.Contracts
{
	public interface IAppRatingService
	{
		void Rate();
	}
}
