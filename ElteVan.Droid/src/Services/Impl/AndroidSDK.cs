/*
 * Connects the app's ISDK calls to the SessionM Android SDK. Session start, web authorization,
 * profile editing and logout each cast the current Xamarin.Forms context to an Activity. Logout
 * builds a URL from two configuration values and opens it with a view intent. Those values come
 * from a key=value properties asset that is parsed once and cached.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Contracts;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Sessionm.Api;
using Com.Sessionm.Api.Identity;
using Xamarin.Forms.Platform.Android;

namespace ElteVan.Droid.Services.Impl
{
    public class AndroidSDK : ISDK
    {
        Dictionary<string,string>	_configDict = null;

        public AndroidSDK()
        {
        }

        public void StartSession()
        {
            try
            {
                // Any failure during the cast or init is swallowed without logging.
                Activity activity = (Activity) Xamarin.Forms.Forms.Context;
                Com.Sessionm.Api.SessionM.Instance.Init(activity.Application);
            }
            catch (Exception e)
            {
               
            }
        }

        public void StartWebAuth()
        {
            Activity activity = (Activity)Xamarin.Forms.Forms.Context;
            IdentityManager.Instance.StartWebAuthorization(activity, IdentityManager.WebAuthResponseType.AuthCode);
        }

        public void Logout(bool gotoLogin)
        {
            string redirecturi = $"{AppStrings.GetString(Constants.BundleID)}://?viewpage=";
            if (gotoLogin)
            {
                redirecturi += "loginpage";
            }

            // The redirect URI goes into the query unescaped. A missing config key gives an empty
            // segment, because a null interpolates as empty.
            string url = $"{GetConfigProperty(SDKConfigProperties.OAuthHostURL)}/{GetConfigProperty(SDKConfigProperties.AppKey)}/logout?redirect_uri={redirecturi}";
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));

            Activity activity = (Activity)Xamarin.Forms.Forms.Context;
            activity.StartActivity(intent);
        }

        public void EditProfile()
        {
            Activity activity = (Activity)Xamarin.Forms.Forms.Context;
            UserManager.Instance.WebProfileManager.UpdateUserProfile(activity);
        }

        private Dictionary<string, string> ConfigDict
        {
            get
            {
                // Read on first use and then cached for the life of this instance.
                if (_configDict == null)
                {
                    _configDict = new Dictionary<string, string>();

                    var buffReader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(
                        Xamarin.Forms.Forms.Context
                            .Assets.Open("SMPConfig.properties")));
                    var configLines = new List<string>();

                    var line = buffReader.ReadLine();
                    // Reading stops at the first empty line as well as at end of file, so keys
                    // after a blank line are not loaded.
                    while (!String.IsNullOrEmpty(line))
                    {
                        if (!line.StartsWith("#"))
                        {
                            var parts = line.Split(new[] { "=" }, StringSplitOptions.None);
                            // Lines with no '=' or with more than one are skipped, so a=b=c is
                            // ignored. A repeated key keeps its last value.
                            if (parts.Length == 2)
                            {
                                _configDict[parts[0].Trim()] = parts[1].Trim();
                            }
                        }
                        line = buffReader.ReadLine();
                    }
                }
                return _configDict;
            }
        }

        public string GetConfigProperty(string property)
        {
            // An unknown key returns null.
            if (ConfigDict.ContainsKey(property))
            {
                return ConfigDict[property];
            }
            return null;
        }
    }
}
