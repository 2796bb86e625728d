/*
 * Keeps the signed-in user's tokens in memory as a Credential and writes them to one of two
 * stores, chosen by the persisted login type: cross-app storage for ElteVan logins and local
 * persist storage otherwise. The private CurrentCredential property is the hub. Its getter lazily
 * loads the stored credential and accepts it only if it is usable and either the store reports it
 * as for this business or AllowOtherBusinessToken is set. Its setter skips equal values, saves the
 * new one and broadcasts SetNewTokens through MessagingCenter. SetTokens builds credentials from
 * auth responses, and the destroy methods clear both stores and reset the login type.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain;
using ElteVan.Domain.Services.Implementations.V2.Response;
using Xamarin.Forms;
using ElteVan.GUI.Services.Contracts;
using Autofac;
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Services.Implementations
{
    /// <summary>
    /// Token set for one user; equality looks only at the access token, refresh token and
    /// case-insensitive user ID, so AppName, BusinessID and AccessLevel never affect it.
    /// </summary>
    public class Credential
    {
        public Credential()
        {
            // Outside production the environment name is appended, so an app name of A in
            // environment E becomes "A - E".
            this.AppName = AppStrings.GetString ("AppName");
            string envStr = null;
            if(!Constants.IsProductionEnv(out envStr)){
                this.AppName = AppName + " - " + envStr;
            }

            // BusinessID starts as the configured one, so a freshly built credential counts as for
            // this business until SetTokens overwrites it.
            this.BusinessID = AppStrings.GetString (Constants.BusinessID);
        }

        public string AccessToken{ get; set;}
        public string UserID{ get; set;}
        public string RefreshToken{ get; set;}

        public string AppName{ get; set;}
        public string BusinessID{ get; set;}

        public uint AccessLevel{ get; set;}

        public override bool Equals (object obj)
        {
            Credential c = obj as Credential;
            if (c == null)
            {
                return false;
            }
            // A null UserID on either side makes ToLower throw; the exception is caught, logged
            // and treated as not equal.
            try
            {
                if (string.Equals (this.AccessToken, c.AccessToken) &&
                   string.Equals (this.UserID.ToLower (), c.UserID.ToLower ()) &&
                   string.Equals (this.RefreshToken, c.RefreshToken))
                {
                    return true;
                }
            }
            catch{
                App.LoggerService.WriteMessage ("*** CAUGHT EXCEPTION EVALUATING CREDENTIAL EQUALS ***");
            }
            return false;
        }

        public override int GetHashCode ()
        {
            return (AccessToken + UserID + RefreshToken).GetHashCode();
        }

        public override string ToString ()
        {
            return string.Format ("[Credential: AppName={0}, UserID={1}, BusinessID={2}, AccessLevel={3}]", AppName, UserID, BusinessID, AccessLevel);
        }

        public bool IsForThisBusiness()
        {
            // The comparison ignores case on both sides.
            if (string.Equals (this.BusinessID.ToLower (), AppStrings.GetString (Constants.BusinessID).ToLower ())) {
                return true;
            }

            return false;
        }

        public bool IsUsable(){
            // A refresh token is not required; only the access token and user ID must be
            // non-empty.
            if (!string.IsNullOrEmpty (this.AccessToken) && !string.IsNullOrEmpty (this.UserID)) {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Holds the current credential, backed by cross-app storage for ElteVan logins and by local
    /// storage otherwise.
    /// </summary>
    public class AuthService : IAuthService
    {
        private ICrossAppStorage _crossAppStorage;
        private IPersistService _persistStorage;

        /// <summary>
        /// Null means either not loaded yet or nothing acceptable in storage; while it stays null,
        /// every read of CurrentCredential queries the store again.
        /// </summary>
        private Credential _currentCredential;

        public AuthService()
        {
        }

        /// <summary>
        /// Set by callers to accept a stored credential that the store does not mark for this
        /// business; it is reset to false once a credential for this business is loaded or set, and
        /// by both destroy methods.
        /// </summary>
        public bool AllowOtherBusinessToken{
            get;
            set;
        }

        private ICrossAppStorage CrossAppStorage
        {
            get {
                if(_crossAppStorage == null)
                { 
                    _crossAppStorage = App.Container.Resolve<ICrossAppStorage>();
                }

                return _crossAppStorage;
            }
        }


        private IPersistService PersistStorage
        {
            get {
                if(_persistStorage == null)
                { 
                    _persistStorage = App.Container.Resolve<IPersistService>();
                }

                return _persistStorage;
            }
        }

        private Credential CurrentCredential
        {
            get {
                // Loading happens only while the field is null, so a value that was accepted once
                // is not re-read from storage.
                if (_currentCredential == null) {
                    bool forBusiness;
                    var persist = GetStorageService ();

                    var persistedCredential = persist.GetValue<Credential> ("Credential", out forBusiness);

                    if (persistedCredential != null) {
                        // A credential that is not usable is ignored whatever the business flag
                        // says, leaving the field null.
                        if (forBusiness && persistedCredential.IsUsable()) {
                            _currentCredential = persistedCredential;
                            AllowOtherBusinessToken = false;
                            App.LoggerService.WriteMessage ("ACCESSED PERSISTED CREDENTIAL: " + _currentCredential.ToString ());
                        } else if(AllowOtherBusinessToken && persistedCredential.IsUsable()){
                            _currentCredential = persistedCredential;
                            App.LoggerService.WriteMessage ("USING ALT PERSISTED CREDENTIAL: " + _currentCredential.ToString ());
                        }
                    } else {
                        App.LoggerService.WriteMessage ("UNABLE TO RETRIEVE PERSISTED CREDENTIAL");
                    }
                }

                return _currentCredential;
            }
            set {
                var persist = GetStorageService ();
                // Reading the property may first load the stored credential, so an incoming value
                // equal to the stored one returns here without saving or messaging.
                var current = CurrentCredential;

                if (current != null && value != null) {
                    if (current.Equals (value))
                        return;
                }

                // Only a usable credential for this business revokes permission to use another
                // business's token.
                if (value != null && value.IsForThisBusiness () && value.IsUsable())
                {
                    AllowOtherBusinessToken = false;
                }

                _currentCredential = value;

                // Null is persisted too, which clears the selected store, but no SetNewTokens
                // message is sent for it.
                persist.SetValue<Credential>("Credential", _currentCredential);

                if(_currentCredential != null){
                    MessagingCenter.Send<object, Credential> (this, Constants.SetNewTokens, _currentCredential);
                }
            }
        }

        public bool CredentialIsSet {
            get {
                // Reads the field directly and never triggers a load, so this stays false until
                // something has read CurrentCredential.
                return _currentCredential != null && _currentCredential.IsUsable ();
            }
        }

        public bool CredentialExists()
        {
            bool forBusiness;
            Credential possibleCredential = null;
            // Any login type other than ElteVan uses local storage.
            if (LoginType != LoginType.ElteVan)
            {
                possibleCredential = PersistStorage.GetValue<Credential>("Credential", out forBusiness);
            }
            else
            {
                possibleCredential = CrossAppStorage.GetValue<Credential>("Credential", out forBusiness);
            }
            // Any stored credential counts, even one that is not usable or belongs to another
            // business.
            return possibleCredential == null ? false : true;
        }

        public bool IsCredentialForThisBusiness()
        {
            Credential possibleCredential = null;
            return IsCredentialForThisBusiness(out possibleCredential);
        }

        public bool IsCredentialForThisBusiness(out Credential credential)
        {
            bool forBusiness;
            if (LoginType != LoginType.ElteVan)
            {
                credential = PersistStorage.GetValue<Credential>("Credential", out forBusiness);
                // Local storage always reports true, so for non-ElteVan logins this returns true
                // even when no credential is stored.
                return true;
            }
            else
            {
                credential = CrossAppStorage.GetValue<Credential>("Credential", out forBusiness);
                // For cross-app storage the store's own flag decides, and the returned credential
                // may be null.
                return forBusiness;
            }
        }

        private IPersistService GetStorageService(){
            // LoginType is read from local storage on each call, so changing it redirects all
            // later loads and saves.
            if (LoginType == LoginType.ElteVan) {
                App.LoggerService.WriteMessage ("**** AuthService: USING CrossAppStorage");
                return CrossAppStorage;
            }

            App.LoggerService.WriteMessage ("**** AuthService: USING PersistStorage");
            return PersistStorage;
        }

        #region IAuthService implementation

        public string AccessToken{
            get{
                // Each of these accessors goes through CurrentCredential and can trigger a load
                // from storage.
                if (CurrentCredential != null) {
                    return CurrentCredential.AccessToken;
                }

                return null;
            }
        }


        public string BusinessID{
            get{
                if (CurrentCredential != null) {
                    return CurrentCredential.BusinessID;
                }

                return null;
            }
        }

        public string UserID{
            get{
                if (CurrentCredential != null) {
                    return CurrentCredential.UserID;
                }

                return null;
            }
        }

        public string RefreshToken{
            get{
                if (CurrentCredential != null) {
                    return CurrentCredential.RefreshToken;
                }

                return null;
            }
        }

        public uint AccessLevel{
            get{
                if (CurrentCredential != null) {
                    return CurrentCredential.AccessLevel;
                }

                return 0;
            }
        }

        public LoginType LoginType{
            get{
                bool forBusiness;
                // The login type always lives in local storage, because it decides which store
                // holds the credential.
                return PersistStorage.GetValue<LoginType>("LoginType", out forBusiness);
            }
            set{
                PersistStorage.SetValue<LoginType>("LoginType", value);
            }
        }

        public void SetTokens (AuthResponse response)
        {
            // A new credential is built only when the server reissued tokens or no usable
            // credential is in memory; a stored one that has not been loaded yet counts as absent.
            if (response.WasAuthReissued || _currentCredential == null || !_currentCredential.IsUsable())
            {
                var tempCred = new Credential () {
                    AccessToken = response.AccessToken,
                    RefreshToken = response.RefreshToken,
                    UserID = response.UserID
                };

                // A non-admin response keeps the business and access level already held; for
                // example, an existing AccessLevel of 5 carries over unchanged.
                if (CurrentCredential != null) {
                    tempCred.BusinessID = CurrentCredential.BusinessID;
                    tempCred.AccessLevel = CurrentCredential.AccessLevel;
                }

                // Admin responses carry their own business and access level, which take
                // precedence.
                var adminResponse = response as AdminAuthResponse;
                if (adminResponse != null)
                {
                    tempCred.BusinessID = adminResponse.BusinessID;
                    tempCred.AccessLevel = adminResponse.AccessLevel;
                }
                // If the response lacks an access token or user ID, the current credential is left
                // as it is.
                if (tempCred.IsUsable())
                {
                    CurrentCredential = tempCred;
                }
            }
        }

        public void DestroyTokens ()
        {
            // Listeners are told before anything is cleared, so they can still read the old
            // tokens.
            MessagingCenter.Send<object> (this, Constants.WillDestroyTokens);

            // Going through the setter clears the store selected by the current login type, which
            // is why the login type is reset only afterwards.
            CurrentCredential = null;

            PersistStorage.SetValue<Credential>("Credential", null);
            CrossAppStorage.SetValue<Credential>("Credential", null);
            // Both stores are cleared explicitly above, so no credential is left behind whichever
            // login type was set.
            LoginType = LoginType.NotSet;

            AllowOtherBusinessToken = false;
        }

        public void DestoryAllTokens ()
        {
            MessagingCenter.Send<object> (this, Constants.WillDestroyTokens);
            
            PersistStorage.SetValue<Credential>("Credential", null);
            // Unlike DestroyTokens, the credential is removed for every business in cross-app
            // storage.
            CrossAppStorage.SetValueForAllBusinesses<Credential>("Credential", null);
            // Assigning the field bypasses the setter, so there is no equality check, store write
            // or SetNewTokens message here.
            _currentCredential = null;
            LoginType = LoginType.NotSet;

            AllowOtherBusinessToken = false;
        }

        private bool AuthServiceIsEmpty ()
        {
            // Both values are read through CurrentCredential, so this check may load from storage
            // first.
            return (AccessToken == null && UserID == null);
        }

        private bool AuthResponseValid (AuthResponse response)
        {
            // Applies the same test as Credential.IsUsable, but to a raw response.
            return ((string.IsNullOrEmpty (response.AccessToken) == false) && (string.IsNullOrEmpty (response.UserID) == false));
        }

        public List<uint> MatchedUserAccessLevels(uint[] allowedLevels)
        {
            var matched = new List<uint>();

            foreach (var testAccessLevel in allowedLevels)
            {
                // A level matches if it shares any bit with the user's level; for example,
                // AccessLevel 6 with allowed levels {1, 2, 3, 8} yields {2, 3}.
                if ((AccessLevel & testAccessLevel) > 0)
                {
                    matched.Add(testAccessLevel);
                }
            }

            return matched;
        }

        #endregion
    }
}
