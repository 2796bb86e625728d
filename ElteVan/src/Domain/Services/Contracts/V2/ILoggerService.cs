/*
 * Logger with a settable level filter; each message may carry a level and may also go to a file.
 */
namespace ElteVan.Domain.Services.Contracts.V2
{
	public interface ILoggerService
	{
		LogLevel LevelFilter {get; set;}

		void WriteMessage (string message);
		void WriteMessage (string message, LogLevel level, bool logToFile = false);
	}
}
