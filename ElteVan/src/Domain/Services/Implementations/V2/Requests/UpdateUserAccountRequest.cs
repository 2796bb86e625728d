/*
 * An authenticated account update, together with the flattened account shape these requests carry.
 * Implicit operators convert between that shape and UserAccount in both directions, so a
 * UserAccount can be assigned directly to Account.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using ElteVan.Domain.DTO.User.V2;
using Newtonsoft.Json;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class UpdateUserAccountRequest : RequestWithAuth
	{
		public UpdateUserAccountRequest () { }

		public SimplifiedUserAccountDTO Account { get; set; }
	}

	public class SimplifiedUserAccountDTO
	{
		public SimplifiedUserAccountDTO()
		{
			// Profile starts as an empty dictionary, so the conversion to UserAccount has a
			// dictionary to wrap even when nothing was set.
			Profile = new Dictionary<string, string>();
		}

		public string ID { get; set; }
		public string Email { get; set; }
		public string Password { get; set; }
		public string ConfirmPassword { get; set; }
		public Uri ImageURI { get; set; }
		public Dictionary<ClaimType, Claim> Claims { get; set; }
		public string RawUserData { get; set; }
		public Dictionary<string, string> Profile { get; set; }

		/// <summary>
		/// Copies the fields one to one but does not fill Profile; the exported profile is
		/// serialized to JSON into RawUserData instead. Claims is assigned, not copied, so both
		/// objects share one dictionary. A null account throws at the first member access.
		/// </summary>
		public static implicit operator SimplifiedUserAccountDTO(UserAccount account)
		{
			return new SimplifiedUserAccountDTO()
			{
				ID = account.ID,
				Email = account.Email,
				Password = account.Password,
				ConfirmPassword = account.ConfirmPassword,
				ImageURI = account.ImageURI,
				Claims = account.Claims,
				RawUserData = JsonConvert.SerializeObject(account.Profile.Export())
			};
		}

		/// <summary>
		/// Builds the profile from the Profile dictionary, not from RawUserData, which is passed
		/// through unchanged. Claims is shared by reference here as well.
		/// </summary>
		public static implicit operator UserAccount(SimplifiedUserAccountDTO account)
		{
			return new UserAccount()
			{
				ID = account.ID,
				Email = account.Email,
				Password = account.Password,
				ConfirmPassword = account.ConfirmPassword,
				ImageURI = account.ImageURI,
				Profile = new UserProfile(account.Profile),
				Claims = account.Claims,
				RawUserData = account.RawUserData
			};
		}
	}
}
