/*
 * Decides whether the gated ribbon command is enabled by loading the saved key and validating it
 * through HttpClientHelper with a blocking call, keeping the outcome in static fields for ten
 * minutes.
 */
using System;
using System.Net.Http.Json;
using ICMS3.Helpers;

namespace ICMS3
{
    public class LicenseCheckAvailability : Autodesk.Revit.UI.IExternalCommandAvailability
    {
        /// <summary>
        /// DateTime.MinValue makes the first call always validate, since the elapsed time is far
        /// over ten minutes.
        /// </summary>
        private static DateTime _lastChecked = DateTime.MinValue;
        private static bool _lastValid = false;

        public bool IsCommandAvailable(Autodesk.Revit.UI.UIApplication app, Autodesk.Revit.DB.CategorySet categories)
        {
            // Revit polls availability often, so a result is reused for ten minutes: a check at
            // minute 0 answers every call until minute 10.
            if ((DateTime.Now - _lastChecked).TotalMinutes < 10)
                return _lastValid;

            // The timestamp is set before validating, so a failed or throwing check is also not
            // repeated for ten minutes.
            _lastChecked = DateTime.Now;

            // 1) Load your saved key
            var key = LicenseManager.LoadLicense();
            if (string.IsNullOrEmpty(key))
                return false;

            // 2) Validate it now
            try
            {
                // Validate the license synchronously here...
                _lastValid = HttpClientHelper
                    .ValidateLicenseAsync(key)
                    .GetAwaiter().GetResult();
            }
            catch
            {
                // Any exception from validation counts as an invalid license.
                _lastValid = false;
            }

            return _lastValid;
        }
    }
}
