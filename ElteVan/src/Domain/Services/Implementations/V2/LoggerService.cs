/*
 * Logger whose full WriteMessage overload is empty, so messages are discarded. The short overload
 * forwards at High level, and LevelFilter is only stored.
 */
using ElteVan.Domain.Services.Contracts.V2;

namespace ElteVan.Domain.Services.Implementations.V2
{
	public class LoggerService : ILoggerService
	{

		#region ILoggerService implementation

		public void WriteMessage(string message)
		{
			WriteMessage (message, ElteVan.Domain.Services.Contracts.V2.LogLevel.High, false);
		}

	    public LogLevel LevelFilter { get; set; }

	    public void WriteMessage (string message, ElteVan.Domain.Services.Contracts.V2.LogLevel level, bool logToFile = false)
		{
		}

		#endregion
	}
}
