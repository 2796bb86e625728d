/*
 * Reports that passes are unsupported, and AddPass always calls back at once with false and a "Not
 * implemented" message.
 */
using System;
using ElteVan.GUI.Contracts;
using Xamarin.Forms;

namespace ElteVan.Droid.Services.Impl
{
    public class AndroidPassService : IPassService
    {
        public bool DeviceSupportsPasses
        {
            get
            {
                return false;
            }
        }

        public void AddPass(string passPath, Action<bool, string> result)
        {
            result(false, "Not implemented");
        }
    }
}
