/*
 * Handles a PushAction; confirming navigation and popping to root both default to true.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {
	public interface IPushActionResponder {

		void ProcessPushAction(PushAction pushAction, bool confirmNavigation = true, bool popToRoot = true);
	}

}
