/*
 * Keeps modal pages in a list, root first and newest last; PopTopPage never removes the root.
 */
using System.Collections.Generic;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Views
{
	public class ModalNavStack
	{

		private List<IModalPage> _stack;

		public ModalNavStack (IModalPage rootPage)
		{
			_stack = new List<IModalPage>();
			_stack.Add (rootPage);
		}

		public List<IModalPage> Stack
		{ 
			get
			{
				return _stack;
			}
		}

		public IModalPage TopPage {
			get {
				return Stack [Stack.Count-1];
			}
		}

		public void PopTopPage()
		{
			if (Stack.Count > 1) {
				// Remove drops the first equal entry, so a page listed twice leaves from its
				// earlier slot.
				Stack.Remove (TopPage);
			}
		}
	}

}
