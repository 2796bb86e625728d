/*
 * Forwards every log call to App.LoggerService as one "tag::msg" line; all four level methods
 * share the same body, so the written text does not say which level was used.
 */
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.Droid
{
    public class AndroidLogger : ILoggingService
    {
        public void Error(string tag, string msg)
        {
            // For example, tag "Net" and msg "timeout" are written as "Net::timeout".
            App.LoggerService.WriteMessage(tag + "::" + msg);
        }

        public void Warn(string tag, string msg)
        {
            App.LoggerService.WriteMessage(tag + "::" + msg);
        }

        public void Info(string tag, string msg)
        {
            App.LoggerService.WriteMessage(tag + "::" + msg);
        }

        public void Debug(string tag, string msg)
        {
            App.LoggerService.WriteMessage(tag + "::" + msg);
        }
    }
}
