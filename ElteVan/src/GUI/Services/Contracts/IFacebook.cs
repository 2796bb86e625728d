/*
 * Facebook sign-in contract where LoginFacebook passes a Claim to onFinish or calls an onError
 * that carries no details, and settable properties hold the authentication state, ID, token,
 * email, expiry and user data.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.User.V2;


namespace ElteVan.GUI.Services.Contracts {
    
    public interface IFacebook {
    
    void Initialize();

    void LoginFacebook(Action<Claim> onFinish, Action onError);
    void LogoutFacebook();
    
    bool IsAuthenticated { get; set; }
    string ID { get; set; }
    string AccessToken { get; set;}
    string UserEmail { get; set; }
    DateTime Expiration { get; set;}
    Dictionary<string, string> UserData{ get; set;}
    string RawUserData { get; set;}
  }
}
