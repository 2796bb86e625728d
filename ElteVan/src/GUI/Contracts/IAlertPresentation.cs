/*
 * Contract for showing an alert with a cancel button and optional others, awaited for its
 * AlertResult.
 */
using System.Threading.Tasks;
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Contracts {

	public interface IAlertPresentation {

		Task<AlertResult> DisplayAlert(string title, string body, string cancelButton, params string[] otherButtons);

	}

}
