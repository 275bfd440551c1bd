/*
 * Checks that the six LaunchProcessCommandError strings resolve to non-empty text, and that
 * FirefoxHelper appends the enterprise-roots pref once per profile while keeping existing lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelvoVik.Tac.ClientServices.Common.Resources.Exception;
using BelvoVik.Tac.ClientServices.Host.Install;
using Xunit;

namespace BelvoVik.Tac.ClientServices.Tests
{
    public class ResourceAndFirefoxTests
    {
        /// <summary>
        /// Must match FirefoxHelper's pref text character for character, because the line
        /// assertions compare it exactly.
        /// </summary>
        private const string Pref = @"user_pref(""security.enterprise_roots.enabled"", true);";

        [Fact]
        public void LaunchProcessCommandErrorResolvesAllSixStrings()
        {
            string[] messages =
            {
                LaunchProcessCommandError.ActiveSessionNotFound, LaunchProcessCommandError.MultidesktopNotSupported,
                LaunchProcessCommandError.ProcessSpawningFailed, LaunchProcessCommandError.ProgIdNotFound,
                LaunchProcessCommandError.SessionEnumerationFailed, LaunchProcessCommandError.UserTokenQueryFailed,
            };
            Assert.All(messages, message => Assert.False(string.IsNullOrEmpty(message)));
        }

        [Fact]
        public void FirefoxPrefIsWrittenOnceInEveryProfileAndOtherLinesStay()
        {
            string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // On Mono, ApplicationData follows XDG_CONFIG_HOME, so the profiles are looked up
            // under this temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            string profiles = Path.Combine(home, "Mozilla", "Firefox", "Profiles");
            string withPrefs = Directory.CreateDirectory(Path.Combine(profiles, "a.default")).FullName;
            string empty = Directory.CreateDirectory(Path.Combine(profiles, "b.other")).FullName;
            // The file has no trailing newline, so FirefoxHelper has to insert a line break before
            // the pref.
            File.WriteAllText(Path.Combine(withPrefs, "user.js"), @"user_pref(""browser.startup.page"", 3);");

            FirefoxHelper helper = new FirefoxHelper(new TraceSource("TCS"));
            helper.ConfigureCertificateTrust();
            // The second call finds the pref already present and appends nothing, so each file
            // still holds the pref only once.
            helper.ConfigureCertificateTrust();

            Assert.Equal(new[] { @"user_pref(""browser.startup.page"", 3);", Pref }, File.ReadAllLines(Path.Combine(withPrefs, "user.js")));
            // A profile without user.js gets a new file that contains only the pref.
            Assert.Equal(new[] { Pref }, File.ReadAllLines(Path.Combine(empty, "user.js")));
            Directory.Delete(home, true);
        }
    }
}
