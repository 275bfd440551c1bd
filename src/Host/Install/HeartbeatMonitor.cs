/*
 * Shows a status dialog that, once on screen, waits for the service's ready marker, applies
 * browser settings, queries the service's health endpoint and displays the reply. The Shown event
 * and the Refresh button both run QueryHealthStatus, then RepaintHealthStatus. QueryHealthStatus
 * calls ConfigureExtraSettings, which polls ready.dat and then sets Firefox and Edge options. It
 * then calls HealthCheck, which reads endpoint bindings from the config file and posts to each in
 * turn until one answers. The reply fills the _viewModel dictionary, which RepaintHealthStatus
 * copies into the labels, so a repaint must follow each query. A reply with a core version starts
 * a one-second countdown that closes the form, and closing writes PostInstall = 0 to the machine
 * registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Newtonsoft.Json;
using BelvoVik.Tac.ClientServices.Common.Core.Native;

namespace BelvoVik.Tac.ClientServices.Host.Install
{
    /// <summary>
    /// The form pumps messages with Application.DoEvents during its blocking waits, so it must run
    /// on its UI thread.
    /// </summary>
    public class HeartbeatMonitor : Form
    {
        /// <summary>
        /// Number of one-second timer ticks before the dialog closes itself; the Close button also
        /// shows it as the starting countdown.
        /// </summary>
        private const int AutoCloseTimeout = 5;
        private static readonly TraceSource Log = new TraceSource("TCS");
        /// <summary>
        /// Last parsed reply; cleared before each query and left null when no binding answered.
        /// </summary>
        private HeartbeatDto _healthCheckResponse;

        private IContainer components;
        private TableLayoutPanel tlpDetails;
        private Button btnHealthCheck;
        private Label lHostCoreVersion;
        private Label lHostVersion;
        private Label lCoreVersion;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label lStatus;
        private Label lStatusText;
        private Label label1;
        private Panel panel3;
        private Panel panel1;
        private Button btnClose;
        /// <summary>
        /// Tag holds the elapsed tick count as a boxed int, so it must be set to 0 before the timer
        /// is enabled, or the cast in the Tick handler fails on a null Tag.
        /// </summary>
        private System.Windows.Forms.Timer AutoCloseSecond;
        private Label label2;
        private Label lContractVersion;

        public HeartbeatMonitor()
        {
            InitializeComponent();

            // InitializeComponent sets TopMost to true; under a debugger it is turned off so other
            // windows can sit above the dialog.
            if (Debugger.IsAttached)
            {
                TopMost = false;
            }
        }

        /// <summary>
        /// An exception escaping a finalizer ends the process, so a failed write to HKLM is ignored
        /// here.
        /// </summary>
        ~HeartbeatMonitor()
        {
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\" + "BelvoVik\\TAC\\ClientServices", "PostInstall", 0, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Display strings keyed by name; every key must exist before RepaintHealthStatus runs,
        /// since the indexer throws on a missing key.
        /// </summary>
        private readonly Dictionary<string, string> _viewModel = new Dictionary<string, string>(5);

        /// <summary>
        /// Add throws on a duplicate key, so the dictionary has to be cleared before this is called
        /// again.
        /// </summary>
        private void InitializeViewModel()
        {
            _viewModel.Add("GeneralDesc", string.Empty);
            _viewModel.Add("StatusText", string.Empty);
            _viewModel.Add("CoreVersion", string.Empty);
            _viewModel.Add("ContractVersion", string.Empty);
            _viewModel.Add("HostCoreVersion", string.Empty);
            _viewModel.Add("HostVersion", string.Empty);
        }

        /// <summary>
        /// Reruns the full sequence, including the ready-file wait and browser settings.
        /// </summary>
        private void btnHealthCheck_Click(object sender, EventArgs e)
        {
            QueryHealthStatus();
            RepaintHealthStatus();
        }


        /// <summary>
        /// When noGui is false, messages are pumped while it waits so the window stays responsive.
        /// Both browser steps run after the wait, whether or not the marker appeared.
        /// </summary>
        public static void ConfigureExtraSettings(bool noGui)
        {
            if (!noGui)
            {
                Application.DoEvents();
            }

            // Find the executable path.
            string exePath;
            int session;
            // The running executable's folder is where the marker file is looked for.
            using (Process current = Process.GetCurrentProcess())
            {
                exePath = current.MainModule.FileName;
                session = current.SessionId;
            }

            // Define current session.
            if (session > -1)
            {
                SessionManagement.SetCurrentSid((uint)session);
            }

            // Wait for file.
            DateTime waitStart = DateTime.UtcNow;
            // For an executable in folder D, the marker is D\ready.dat.
            string path = Path.Combine(Path.GetDirectoryName(exePath), "ready.dat");
            // Under a debugger the wait is skipped entirely.
            if (!Debugger.IsAttached)
            {
                // Gives up after 90 seconds of elapsed UTC time; with 200 ms sleeps that is about
                // 450 polls.
                while (DateTime.UtcNow.Subtract(waitStart).TotalSeconds < 90)
                {
                    try
                    {
                        // The content must be exactly "1", with no trailing newline. A read error,
                        // such as a file still being written, is ignored and retried on the next
                        // poll.
                        if (File.Exists(path) && File.ReadAllText(path) == @"1")
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (!noGui)
                    {
                        Application.DoEvents();
                    }

                    Thread.Sleep(200);
                }
            }


            // Configures extra settings.
            new FirefoxHelper(Log).ConfigureCertificateTrust();
            ConfigureEdgeBrowserForCurrentUser();
        }

        /// <summary>
        /// Writes AllowLocalhostLoopback = 1 under the current user's hive, found by SID. Any error
        /// is logged as a warning and not rethrown.
        /// </summary>
        public static void ConfigureEdgeBrowserForCurrentUser()
        {
            try
            {
                // && binds tighter than ||, so 6.2 fails while 6.3 and 10.0 pass.
                if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor > 2 || Environment.OSVersion.Version.Major >= 10)
                {
                    string userDomain = Environment.GetEnvironmentVariable("USERDOMAIN");
                    string username = Environment.GetEnvironmentVariable("USERNAME");
                    string usrAcct = username;
                    if (!string.IsNullOrEmpty(userDomain))
                    {
                        usrAcct = userDomain + @"\" + username;
                    }

                    Log.TraceEvent(TraceEventType.Information, 0, @"HeartbeatMonitor.ConfigureEdgeBrowserForCurrentUser(). Will configure for: " + usrAcct + ".");
                    if (!string.IsNullOrEmpty(username))
                    {
                        // Translate throws IdentityNotMappedException for a name it cannot
                        // resolve; the catch below logs it.
                        string userSid = (new System.Security.Principal.NTAccount(usrAcct)).Translate(typeof(System.Security.Principal.SecurityIdentifier)).ToString();
                        if (!string.IsNullOrEmpty(userSid))
                        {
                            // Registry.SetValue creates any missing keys along this path before
                            // writing the value.
                            Registry.SetValue(
                                "HKEY_USERS\\" + userSid
                                + "\\SOFTWARE\\Classes" +
                                "\\Local Settings" +
                                "\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage" +
                                "\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge" +
                                "\\ExperimentalFeatures",
                                "AllowLocalhostLoopback",
                           1,
                                RegistryValueKind.DWord
                                );
                            Log.TraceEvent(TraceEventType.Information, 0, @"HeartbeatMonitor.ConfigureEdgeBrowserForCurrentUser(). Edge configured.");
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Log.TraceEvent(TraceEventType.Warning, 0, "HeartbeatMonitor.ConfigureEdgeBrowserForCurrentUser(). Error.\n" + @"{0}", exp.ToString());
            }
        }

        /// <summary>
        /// The Refresh button stays disabled for the whole run, so DoEvents cannot start a second
        /// run inside this one. Each Refresh/DoEvents pair paints the new status text before the
        /// next blocking step.
        /// </summary>
        private void QueryHealthStatus()
        {
            // Prepare for query.
            btnHealthCheck.Enabled = false;
            Application.DoEvents();

            // Prepare environment.
            lStatus.Text = @"Initializing...";

            Refresh();
            Application.DoEvents();

            // Passes false so the ready-file wait keeps pumping messages.
            ConfigureExtraSettings(false);

            Refresh();
            Application.DoEvents();

            // Prepare for query.
            _healthCheckResponse = null;
            // Resetting to empty values and repainting hides the previous run's data while the
            // query is pending.
            _viewModel.Clear();
            InitializeViewModel();
            RepaintHealthStatus();

            // Query Client Services status.
            lStatus.Text = @"Querying...";
            // Restarts the countdown before the timer can be enabled below.
            AutoCloseSecond.Tag = 0;
            Refresh();

            try
            {
                // HealthCheck throws when every binding failed and returns null when none are
                // configured.
                _healthCheckResponse = HealthCheck();
            }
            catch (Exception exp)
            {
                Log.TraceEvent(TraceEventType.Warning, 0, "Failed to retrieve Client Services status with the following exception:\n" + @"{0}", exp.ToString());
            }
            finally
            {
                // Runs on success and on failure, so the button always comes back.
                btnHealthCheck.Enabled = true;
                Application.DoEvents();
            }

            // Returns before the timer is enabled, so only the message is set and the dialog waits
            // for the user.
            if (_healthCheckResponse == null)
            {
                _viewModel["GeneralDesc"] = @"TAC Client Services is not responding. Please contact your system administrator.";
                return;
            }

            // For example, ProductName "P" and CoreVersion "1.2" give "P (1.2) - Ready".
            _viewModel["GeneralDesc"] = $@"{_healthCheckResponse.ProductName} ({_healthCheckResponse.CoreVersion}) - Ready";
            _viewModel["StatusText"] = _healthCheckResponse.Status.ToUpper();
            _viewModel["CoreVersion"] = _healthCheckResponse.CoreVersion;
            _viewModel["ContractVersion"] = _healthCheckResponse.ContractVersion;
            _viewModel["HostCoreVersion"] = _healthCheckResponse.HostCoreVersion;
            _viewModel["HostVersion"] = _healthCheckResponse.HostVersion;

            // Auto-close starts only when the core version is non-empty. Enter then presses Close;
            // otherwise it presses Refresh.
            AutoCloseSecond.Enabled = !string.IsNullOrEmpty(_viewModel["CoreVersion"]);
            AcceptButton = AutoCloseSecond.Enabled ? btnClose : btnHealthCheck;
        }

        private void RepaintHealthStatus()
        {
            lStatus.Text = _viewModel["GeneralDesc"];
            lStatusText.Text = _viewModel["StatusText"];
            lStatusText.ForeColor = SystemColors.ControlText;
            // StatusText was upper-cased, so "RUNNING" matches here through the case-insensitive
            // comparison.
            if (StringComparer.OrdinalIgnoreCase.Equals(lStatusText.Text, @"running"))
            {
                lStatusText.ForeColor = Color.Green;
            }

            lCoreVersion.Text = _viewModel["CoreVersion"];
            lHostVersion.Text = _viewModel["HostVersion"];
            lHostCoreVersion.Text = _viewModel["HostCoreVersion"];
            lContractVersion.Text = _viewModel["ContractVersion"];

            // Shows the full count, "Close (5)"; each tick lowers it.
            btnClose.Text = AutoCloseSecond.Enabled ? $@"Close ({AutoCloseTimeout})" : @"Close";
        }

        /// <summary>
        /// Shown fires after the first paint, so the window is visible during the wait.
        /// </summary>
        private void HeartbeatMonitor_Shown(object sender, EventArgs e)
        {
            QueryHealthStatus();
            RepaintHealthStatus();
        }

        private void HeartbeatMonitor_Load(object sender, EventArgs e)
        {
            Text = Text + @" (" + Assembly.GetExecutingAssembly().GetName().Version + @")";
            CancelButton = btnClose;
        }

        /// <summary>
        /// The timer is stopped and disposed before Close, so no further tick can call Shutdown
        /// again.
        /// </summary>
        private void Shutdown()
        {
            // Disable timer and dispose.
            AutoCloseSecond.Enabled = false;
            AutoCloseSecond.Dispose();

            // Close form.
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Shutdown();
        }

        /// <summary>
        /// Tick 1 shows "Close (4)" and so on, until tick 5 reaches the timeout and closes the
        /// form, about five seconds after the reply.
        /// </summary>
        private void AutoCloseSecond_Tick(object sender, EventArgs e)
        {
            int currentCountTime = (int)AutoCloseSecond.Tag + 1;
            if (currentCountTime >= AutoCloseTimeout)
            {
                Shutdown();
                return;
            }

            AutoCloseSecond.Tag = currentCountTime;
            btnClose.Text = $@"Close ({AutoCloseTimeout - currentCountTime})";
        }

        private List<string> LoadBindings()
        {
            List<string> ret = new List<string>();

            // Find out the location of the configuration file.
            string configLocation = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (string.IsNullOrEmpty(configLocation) || !File.Exists(configLocation))
            {
                Configuration exeCfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configLocation = exeCfg.FilePath;
            }

            // Load bindings
            if (File.Exists(configLocation))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                doc.XmlResolver = null;
                doc.Load(configLocation);
                // The leading // finds the section at any depth of the document.
                XmlNodeList bindings = doc.SelectNodes(@"//tacClientServices/bindings/add");
                if (bindings != null)
                {
                    foreach (XmlNode addNode in bindings)
                    {
                        if (addNode.Attributes != null)
                            ret.Add(addNode.Attributes[@"scheme"].Value + @"://" + addNode.Attributes[@"hostName"].Value + @":" + addNode.Attributes[@"port"].Value + @"/");
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Resets the PostInstall flag after the base handlers run; a failed write, for example
        /// without HKLM rights, is ignored.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\" + "BelvoVik\\TAC\\ClientServices", "PostInstall", 0, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the same PostInstall reset once the form has closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\" + "BelvoVik\\TAC\\ClientServices", "PostInstall", 0, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Tries the bindings in config order and returns the first reply that downloads and
        /// parses. Only the last failure is kept as the inner exception.
        /// </summary>
        public HeartbeatDto HealthCheck()
        {
            Exception exception = null;
            foreach (string binding in LoadBindings())
            {
                try
                {
                    HttpWebRequest request = WebRequest.Create(binding + @"v0/HealthCheck/?sig=0") as HttpWebRequest;
                    request.Method = @"POST";
                    // Declares an empty request body for the POST.
                    request.ContentLength = 0;
                    string resp = string.Empty;
                    // GetResponse throws WebException on an error status, which moves the loop on
                    // to the next binding.
                    using (WebResponse response = request.GetResponse())
                    {
                        using (Stream sm = response.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(sm))
                            {
                                resp = streamReader.ReadToEnd();
                            }
                        }
                    }

                    return JsonConvert.DeserializeObject<HeartbeatDto>(resp);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
            }

            if (exception != null)
            {
                throw new InvalidOperationException(@"Unable to connect to Client Services.", exception);
            }

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // The auto-close timer was created in components, so it is disposed here too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a five-row table of caption and value labels under a bold status line, adds the
        /// Refresh and Close buttons and a 1000 ms timer, and wires the Load and Shown handlers.
        /// Layout is suspended while controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HeartbeatMonitor));
            this.tlpDetails = new TableLayoutPanel();
            this.lStatusText = new Label();
            this.label1 = new Label();
            this.lHostCoreVersion = new Label();
            this.lHostVersion = new Label();
            this.lCoreVersion = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.lStatus = new Label();
            this.btnHealthCheck = new Button();
            this.panel3 = new Panel();
            this.panel1 = new Panel();
            this.btnClose = new Button();
            this.AutoCloseSecond = new System.Windows.Forms.Timer(this.components);
            this.label2 = new Label();
            this.lContractVersion = new Label();
            this.tlpDetails.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpDetails
            // 
            this.tlpDetails.BackColor = Color.White;
            this.tlpDetails.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
            this.tlpDetails.ColumnCount = 2;
            this.tlpDetails.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36.9515F));
            this.tlpDetails.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 63.0485F));
            this.tlpDetails.Controls.Add(this.label1, 0, 0);
            this.tlpDetails.Controls.Add(this.lStatusText, 1, 0);
            this.tlpDetails.Controls.Add(this.lHostCoreVersion, 1, 3);
            this.tlpDetails.Controls.Add(this.lHostVersion, 1, 2);
            this.tlpDetails.Controls.Add(this.lCoreVersion, 1, 1);
            this.tlpDetails.Controls.Add(this.label5, 0, 3);
            this.tlpDetails.Controls.Add(this.label4, 0, 2);
            this.tlpDetails.Controls.Add(this.label3, 0, 1);
            this.tlpDetails.Controls.Add(this.label2, 0, 4);
            this.tlpDetails.Controls.Add(this.lContractVersion, 1, 4);
            this.tlpDetails.Dock = DockStyle.Top;
            this.tlpDetails.Location = new Point(9, 42);
            this.tlpDetails.Margin = new Padding(3, 35, 3, 3);
            this.tlpDetails.Name = "tlpDetails";
            this.tlpDetails.RowCount = 5;
            this.tlpDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tlpDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tlpDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tlpDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tlpDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tlpDetails.Size = new Size(408, 122);
            this.tlpDetails.TabIndex = 1;
            // 
            // lStatusText
            // 
            this.lStatusText.Dock = DockStyle.Fill;
            this.lStatusText.Location = new Point(155, 5);
            this.lStatusText.Margin = new Padding(3);
            this.lStatusText.Name = "lStatusText";
            this.lStatusText.Size = new Size(248, 16);
            this.lStatusText.TabIndex = 13;
            this.lStatusText.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(5, 5);
            this.label1.Margin = new Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(142, 16);
            this.label1.TabIndex = 12;
            this.label1.Text = "Status:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lHostCoreVersion
            // 
            this.lHostCoreVersion.Dock = DockStyle.Fill;
            this.lHostCoreVersion.Location = new Point(155, 77);
            this.lHostCoreVersion.Margin = new Padding(3);
            this.lHostCoreVersion.Name = "lHostCoreVersion";
            this.lHostCoreVersion.Size = new Size(248, 16);
            this.lHostCoreVersion.TabIndex = 8;
            this.lHostCoreVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lHostVersion
            // 
            this.lHostVersion.Dock = DockStyle.Fill;
            this.lHostVersion.Location = new Point(155, 53);
            this.lHostVersion.Margin = new Padding(3);
            this.lHostVersion.Name = "lHostVersion";
            this.lHostVersion.Size = new Size(248, 16);
            this.lHostVersion.TabIndex = 7;
            this.lHostVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lCoreVersion
            // 
            this.lCoreVersion.Dock = DockStyle.Fill;
            this.lCoreVersion.Location = new Point(155, 29);
            this.lCoreVersion.Margin = new Padding(3);
            this.lCoreVersion.Name = "lCoreVersion";
            this.lCoreVersion.Size = new Size(248, 16);
            this.lCoreVersion.TabIndex = 6;
            this.lCoreVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Dock = DockStyle.Fill;
            this.label5.Location = new Point(5, 77);
            this.label5.Margin = new Padding(3);
            this.label5.Name = "label5";
            this.label5.Size = new Size(142, 16);
            this.label5.TabIndex = 2;
            this.label5.Text = "Host core version:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Dock = DockStyle.Fill;
            this.label4.Location = new Point(5, 53);
            this.label4.Margin = new Padding(3);
            this.label4.Name = "label4";
            this.label4.Size = new Size(142, 16);
            this.label4.TabIndex = 1;
            this.label4.Text = "Host version:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Dock = DockStyle.Fill;
            this.label3.Location = new Point(5, 29);
            this.label3.Margin = new Padding(3);
            this.label3.Name = "label3";
            this.label3.Size = new Size(142, 16);
            this.label3.TabIndex = 0;
            this.label3.Text = "Core version:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lStatus
            // 
            this.lStatus.BackColor = SystemColors.Control;
            this.lStatus.Dock = DockStyle.Top;
            this.lStatus.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.lStatus.Location = new Point(9, 0);
            this.lStatus.Margin = new Padding(3);
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new Size(408, 32);
            this.lStatus.TabIndex = 11;
            this.lStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnHealthCheck
            // 
            this.btnHealthCheck.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnHealthCheck.BackColor = SystemColors.Control;
            this.btnHealthCheck.Font = new Font("Tahoma", 8.25F);
            this.btnHealthCheck.ForeColor = SystemColors.ControlText;
            this.btnHealthCheck.Location = new Point(9, 195);
            this.btnHealthCheck.Name = "btnHealthCheck";
            this.btnHealthCheck.Size = new Size(75, 23);
            this.btnHealthCheck.TabIndex = 0;
            this.btnHealthCheck.Text = "Refresh";
            this.btnHealthCheck.UseVisualStyleBackColor = false;
            this.btnHealthCheck.Click += new EventHandler(this.btnHealthCheck_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tlpDetails);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Controls.Add(this.lStatus);
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Location = new Point(0, 17);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new Padding(9, 0, 9, 0);
            this.panel3.Size = new Size(426, 167);
            this.panel3.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(9, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(408, 10);
            this.panel1.TabIndex = 12;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.BackColor = SystemColors.Control;
            this.btnClose.Font = new Font("Tahoma", 8.25F);
            this.btnClose.ForeColor = SystemColors.ControlText;
            this.btnClose.Location = new Point(342, 195);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // AutoCloseSecond
            // 
            this.AutoCloseSecond.Interval = 1000;
            this.AutoCloseSecond.Tick += new EventHandler(this.AutoCloseSecond_Tick);
            // 
            // label2
            // 
            this.label2.Dock = DockStyle.Fill;
            this.label2.Location = new Point(5, 98);
            this.label2.Name = "label2";
            this.label2.Size = new Size(142, 22);
            this.label2.TabIndex = 14;
            this.label2.Text = "Framework version:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lContractVersion
            // 
            this.lContractVersion.Dock = DockStyle.Fill;
            this.lContractVersion.Location = new Point(155, 98);
            this.lContractVersion.Name = "lContractVersion";
            this.lContractVersion.Size = new Size(248, 22);
            this.lContractVersion.TabIndex = 15;
            this.lContractVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // HeartbeatMonitor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(426, 228);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHealthCheck);
            this.Controls.Add(this.panel3);
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HeartbeatMonitor";
            this.Padding = new Padding(0, 17, 0, 0);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BelvoVik TAC Client Services Status";
            this.TopMost = true;
            this.Load += new EventHandler(this.HeartbeatMonitor_Load);
            this.Shown += new EventHandler(this.HeartbeatMonitor_Shown);
            this.tlpDetails.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
