using System;
using System.Diagnostics;
using System.IO;

namespace BelvoVik.Tac.ClientServices.Host.Install
{
    /// <summary>
    /// Makes the current user's Firefox trust the certificates that the system trusts, so the
    /// service's https binding on localhost is accepted. Any error is logged as a warning and not
    /// rethrown.
    /// </summary>
    public class FirefoxHelper
    {
        private const string EnterpriseRootsPref = @"user_pref(""security.enterprise_roots.enabled"", true);";
        private readonly TraceSource _log;

        public FirefoxHelper(TraceSource log)
        {
            _log = log;
        }

        /// <summary>
        /// Appends the pref to user.js in every profile that does not set it yet, so a second run
        /// changes nothing.
        /// </summary>
        public void ConfigureCertificateTrust()
        {
            try
            {
                string profiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mozilla", "Firefox", "Profiles");
                if (!Directory.Exists(profiles))
                {
                    _log.TraceEvent(TraceEventType.Information, 0, @"FirefoxHelper.ConfigureCertificateTrust(). No Firefox profiles in " + profiles + ".");
                    return;
                }

                foreach (string profile in Directory.GetDirectories(profiles))
                {
                    string userJs = Path.Combine(profile, "user.js");
                    string content = File.Exists(userJs) ? File.ReadAllText(userJs) : string.Empty;
                    if (!content.Contains(EnterpriseRootsPref))
                    {
                        // A last line without a newline would otherwise run into the pref.
                        string separator = content.Length == 0 || content.EndsWith("\n") ? string.Empty : Environment.NewLine;
                        File.AppendAllText(userJs, separator + EnterpriseRootsPref + Environment.NewLine);
                    }

                    _log.TraceEvent(TraceEventType.Information, 0, @"FirefoxHelper.ConfigureCertificateTrust(). Firefox configured: " + userJs + ".");
                }
            }
            catch (Exception exp)
            {
                _log.TraceEvent(TraceEventType.Warning, 0, "FirefoxHelper.ConfigureCertificateTrust(). Error.\n" + @"{0}", exp.ToString());
            }
        }
    }
}
