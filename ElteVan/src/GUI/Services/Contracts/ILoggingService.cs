/*
 * Declares tag-and-message logging at four levels: error, warning, info and debug.
 */
namespace ElteVan.GUI.Services.Contracts
{
	public interface ILoggingService
	{
		void Error(string tag, string msg);

		void Warn(string tag, string msg);
		
		void Info(string tag, string msg);

		void Debug(string tag, string msg);
	}
}
