/*
 * Drives HeartbeatMonitor against loopback HttpListener servers whose ports are written as
 * bindings into the test AppDomain's config file. Each test instance gets a temporary
 * ApplicationData folder and a ready.dat file beside the running executable, and Dispose deletes
 * the folder and restores the config text. The tests share the config file, a registry value and
 * the XDG_CONFIG_HOME variable, so test parallelization is turned off for the assembly. Form
 * behaviour is observed by pumping the message loop until a control's text changes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BelvoVik.Tac.ClientServices.Common.Core.Native;
using BelvoVik.Tac.ClientServices.Host.Install;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvoVik.Tac.ClientServices.Tests
{
    public class HeartbeatMonitorTests : IDisposable
    {
        /// <summary>
        /// The first test sets PostInstall to 1 here and expects the form to have reset it to 0
        /// once it hides.
        /// </summary>
        private const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\BelvoVik\TAC\ClientServices";
        /// <summary>
        /// Every HeartbeatDto field has a distinct value, so each label assertion shows which field
        /// landed in which control.
        /// </summary>
        private const string Reply = @"{""ProductName"":""P"",""CoreVersion"":""1.2"",""Status"":""Running"",""ContractVersion"":""3"",""HostCoreVersion"":""4"",""HostVersion"":""5""}";
        private static readonly string ConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        /// <summary>
        /// Each test instance has its own random folder, which stands in for ApplicationData
        /// through XDG_CONFIG_HOME.
        /// </summary>
        private readonly string _home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Captured at construction, before any test rewrites the file through Bindings.
        /// </summary>
        private readonly string _config = File.ReadAllText(ConfigFile);

        public HeartbeatMonitorTests()
        {
            // ready.dat beside the running executable ends the wait at once; ApplicationData
            // (Mono's XDG_CONFIG_HOME) is a temporary folder.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "ready.dat"), "1");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _home);
        }

        public void Dispose()
        {
            // Recursive delete removes any Firefox profile folders a test created.
            Directory.Delete(_home, true);
            File.WriteAllText(ConfigFile, _config);
        }

        [Fact]
        public void ShownFillsViewFromReplyThenCountsDownAndCloses()
        {
            int port = FreePort();
            using (Serve(port, Reply))
            using (HeartbeatMonitor form = new HeartbeatMonitor())
            {
                Bindings(port);
                Registry.SetValue(Key, "PostInstall", 1, RegistryValueKind.DWord);
                form.Show();
                // The view is filled through the message loop, so the test pumps until the status
                // ends with Ready, for at most 10 seconds.
                PumpUntil(() => TextOf(form, "lStatus").EndsWith("Ready"));

                Assert.EndsWith("(" + typeof(HeartbeatMonitor).Assembly.GetName().Version + ")", form.Text);
                // "P (1.2)" is ProductName followed by CoreVersion in parentheses, both taken from
                // Reply.
                Assert.Equal("P (1.2) - Ready", TextOf(form, "lStatus"));
                Assert.Equal("RUNNING", TextOf(form, "lStatusText"));
                Assert.Equal(Color.Green, form.Controls.Find("lStatusText", true)[0].ForeColor);
                Assert.Equal(new[] { "1.2", "3", "4", "5" }, new[] { "lCoreVersion", "lContractVersion", "lHostCoreVersion", "lHostVersion" }.Select(name => TextOf(form, name)));
                // With PostInstall set to 1, the close button starts a countdown from 5.
                Assert.Equal("Close (5)", TextOf(form, "btnClose"));

                // The countdown must finish and hide the form within PumpUntil's 10-second limit,
                // or the next assertion fails.
                PumpUntil(() => !form.Visible);
                Assert.False(form.Visible);
                Assert.Equal(0, Registry.GetValue(Key, "PostInstall", null));
            }
        }

        [Fact]
        public void NotRespondingShowsMessageAndRefreshQueriesAgain()
        {
            int port = FreePort();
            Bindings(port);
            using (HeartbeatMonitor form = new HeartbeatMonitor())
            {
                form.Show();
                // Nothing listens on this port, so the query fails and the not-responding message
                // is shown.
                PumpUntil(() => TextOf(form, "lStatus").Contains("not responding"));
                Assert.Equal("TAC Client Services is not responding. Please contact your system administrator.", TextOf(form, "lStatus"));
                Assert.Equal("Close", TextOf(form, "btnClose"));
                Button refresh = (Button)form.Controls.Find("btnHealthCheck", true)[0];
                Assert.True(refresh.Enabled);

                using (Serve(port, Reply))
                {
                    // The listener is disposed right after the click, yet the next assertion sees
                    // the reply, so the refresh has already finished its query when PerformClick
                    // returns.
                    refresh.PerformClick();
                }

                Assert.Equal("P (1.2) - Ready", TextOf(form, "lStatus"));
            }
        }

        [Fact]
        public void HealthCheckTakesFirstParsedReplyInOrderThrowsWhenAllFailAndReturnsNullWithoutBindings()
        {
            int garbage = FreePort();
            using (Serve(garbage, "<html>busy</html>"))
            {
                int first = FreePort();
                using (Serve(first, Reply))
                {
                    int second = FreePort();
                    using (Serve(second, Reply.Replace(@"""P""", @"""Q""")))
                    using (HeartbeatMonitor form = new HeartbeatMonitor())
                    {
                        int dead = FreePort();
                        // Bindings are tried in order. The dead port refuses the connection, the
                        // garbage port returns HTML that does not parse, and first answers with
                        // "P", so second's "Q" is never used.
                        Bindings(dead, garbage, first, second);
                        Assert.Equal("P", form.HealthCheck().ProductName);

                        // The same form gives a different result once the bindings are rewritten,
                        // so HealthCheck reads the config file on each call.
                        Bindings(garbage, dead);
                        InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => form.HealthCheck());
                        // When every binding fails, the InvalidOperationException carries a
                        // WebException as its inner exception.
                        Assert.IsType<WebException>(error.InnerException);

                        // With an empty bindings element, HealthCheck returns null instead of
                        // throwing.
                        Bindings();
                        Assert.Null(form.HealthCheck());
                    }
                }
            }
        }

        [Fact]
        public void ConfigureExtraSettingsRecordsSessionAndSetsFirefoxWithoutGui()
        {
            string profile = Directory.CreateDirectory(Path.Combine(_home, "Mozilla", "Firefox", "Profiles", "a.default")).FullName;
            // uint.MaxValue is set first, so the later assertion can only pass if
            // ConfigureExtraSettings overwrote it.
            SessionManagement.SetCurrentSid(uint.MaxValue);
            Assert.Equal(uint.MaxValue, SessionManagement.CurrentSid);
            Stopwatch watch = Stopwatch.StartNew();

            HeartbeatMonitor.ConfigureExtraSettings(true);

            // ready.dat, written by the constructor, ends the wait at once, so the call finishes
            // well inside 10 seconds.
            Assert.True(watch.Elapsed.TotalSeconds < 10);
            Assert.Equal((uint)Process.GetCurrentProcess().SessionId, SessionManagement.CurrentSid);
            Assert.True(File.Exists(Path.Combine(profile, "user.js")));
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free loopback port, which is released again
            // so that Serve can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Answers every request on the loopback port with the reply until disposed.
        /// </summary>
        private static HttpListener Serve(int port, string reply)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        // The method and path are ignored, so any request gets the same body.
                        byte[] body = Encoding.UTF8.GetBytes(reply);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
            // Disposing the returned listener stops it, and the blocked GetContext then throws,
            // which ends the thread.
            return listener;
        }

        /// <summary>
        /// Writes the bindings into the config file that HeartbeatMonitor reads; Dispose puts the
        /// file back.
        /// </summary>
        private static void Bindings(params int[] ports)
        {
            // Bindings(8080) writes one add element with port="8080". With no ports, the bindings
            // element is left empty.
            string adds = string.Concat(ports.Select(port => $@"<add scheme=""http"" hostName=""127.0.0.1"" port=""{port}"" />"));
            File.WriteAllText(ConfigFile, "<configuration><tacClientServices><bindings>" + adds + "</bindings></tacClientServices></configuration>");
        }

        private static void PumpUntil(Func<bool> done)
        {
            // On timeout the loop simply returns, and the caller's next assertion reports the
            // failure.
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < end)
            {
                // Processes pending messages and timer ticks on the test thread, where the form
                // lives.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static string TextOf(Form form, string name)
        {
            // The search includes nested controls, and indexing [0] throws if no control has the
            // name.
            return form.Controls.Find(name, true)[0].Text;
        }
    }
}
