/*
 * Google sign-in contract where LoginGoogle passes a Claim or calls onError, LogoutGoogle takes an
 * optional callback, ReceivedGoogleCode accepts a code string, and mostly read-only properties
 * expose the signed-in user.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Implementations;

namespace ElteVan.GUI.Services.Contracts {

    public interface IGoogleSignOn {

        void LoginGoogle(Action<Claim> onFinish, Action onError);

        void LogoutGoogle(Action onFinish = null);

        bool IsAuthenticated { get;}

        string ID { get; }

        string Email { get; }

        Dictionary<string, string> UserData { get; }

        string RawUserData { get; set; }

        void ReceivedGoogleCode(string code);
    }
}
