/*
 * Shows alerts on a root page and turns the user's choice into an AlertResult. With no extra
 * buttons it shows a plain alert, with one it shows a two-button alert, and with several it shows
 * an action sheet whose chosen button index becomes the result. AlertContent only holds alert text
 * and buttons.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.AlertHandling
{
  public class AlertHandler: IAlertPresentation
  {
    private Page _rootPage;

    public AlertHandler(Page rootPage)
    {
      _rootPage = rootPage;
    }

    /// <summary>
    /// Null title and body become empty text, and a null cancel label becomes "Close". Example:
    /// with buttons {"A","B"}, tapping "B" returns (AlertResult)1.
    /// </summary>
    public async Task<AlertResult> DisplayAlert(string title, string body, string cancelButton, params string[] otherButtons)
    {

      var responseRaw = false;
      string response = null;

      if (title == null)
      {
        title = string.Empty;
      }

      if (body == null)
      {
        body = string.Empty;
      }

      if (cancelButton == null)
      {
        cancelButton = "Close";
      }

      if (otherButtons != null && otherButtons.Length > 0)
      {
        if(otherButtons.Length == 1)
        {
          // The single extra button is the accept button, so true here means it was tapped and
          // yields OK.
          responseRaw = await _rootPage.DisplayAlert(title, body, otherButtons[0], cancelButton);
        }
        else
        {
          // The action sheet uses body as its heading, so title is not shown on this path.
          response = await _rootPage.DisplayActionSheet(body, cancelButton, null, otherButtons);
        }

      }
      else
      {
        // responseRaw stays false here, so a plain alert always returns Cancel.
        await _rootPage.DisplayAlert(title, body, cancelButton);
      }


      if(response != null)
      {
        if(string.Equals(response, cancelButton))
        {
          return AlertResult.Cancel;
        }

        // Duplicate labels resolve to the first match, and a response matching no label falls
        // through to Cancel.
        for(var i = 0; i < otherButtons.Length; i++)
        {
          if(string.Equals(response, otherButtons[i]))
          {
            return (AlertResult)i;
          }
        }
      }

      if(!responseRaw)
      {
        return AlertResult.Cancel;
      }

      return AlertResult.OK;

    }
  }

  public class AlertContent
  {
    public AlertContent() {}

    public String Title { get;set; }
    public String Body { get;set; }
    public String DismissString { get;set; }
    public String[] Buttons { get;set; }
  }
}
