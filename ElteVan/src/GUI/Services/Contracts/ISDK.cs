namespace ElteVan.GUI.Services.Contracts
{
	/// <summary>
	/// The engagement SDK's session, web sign-in and profile pages.
	/// </summary>
	public interface ISDK
	{
		void StartSession();

		void StartWebAuth();

		void Logout(bool gotoLogin);

		void EditProfile();

		string GetConfigProperty(string property);
	}
}
