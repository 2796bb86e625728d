namespace ElteVan.Domain
{
	/// <summary>
	/// Application specific error codes
	/// </summary>
	public static class ErrorCodes
	{
		public const int ValidationError = 1;
		public const int InternalServerError = 2;

		// 1xx
		public const int EltevanUserAlreadyExists = 100;
		/// <summary>
		/// Covers a clash on either the phone number or the email.
		/// </summary>
		public const int UserAlreadyExists = 101; // phone number or email
		public const int SocialUserAlreadyExists = 102;
		public const int ElteVanMemberDetected = 103; // Need to verify email to attach info
		public const int EmailNotSharedFromSocial = 104; // Error while creating a new user
		public const int InvalidID = 105;
		public const int IDNotFound = 106;

		// 4xx
		public const int UnauthorizedUser = 401;
		public const int Forbidden = 403;

		// 45xx
		public const int ScanUnsuccessfulAlreadyScanned  = 4500;
		public const int ScanUnsuccessfulNoTransaction = 4501;
		public const int ScanUnsuccessfulAlreadyScannedByUser = 4502;
		public const int ScanUnsuccessfulAutoAssociatedWithUser = 4503;

		// 999x Apps should use 9990 through 9999 for internal use
		// for IError and reserve 9991-9999 for extension purposes.
		public const int NetworkConnectionUnavailable = 9999;
	}
}
