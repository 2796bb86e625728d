/*
 * Error handler delegate receiving the exception and the API error, and returning a boolean.
 */
using System;

namespace ElteVan.GUI.Services.Contracts {
	public delegate bool ErrorCallback(Exception e, IApiError apiError);
}
