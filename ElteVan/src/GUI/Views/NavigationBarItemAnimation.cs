namespace ElteVan.GUI.Views {
	/// <summary>
	/// How navigation bar items change.
	/// </summary>
	public enum NavigationBarItemAnimation {

		// No transition
		None,

		// General transitions
        Push,
		/// <summary>
		/// Reverse of Push.
		/// </summary>
		Pop,

		// All-item level transitions
		Fade

	}

}
