/*
 * Lets code assign an Android Context to the object that holds it.
 */
using Android.Content;


namespace ElteVan.Droid.Services
{
	public interface IRequiresContext
	{
		Context Context {get;set;}

	}
}
