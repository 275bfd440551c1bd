/*
 * Runs a HeartbeatMonitor form as the main window of a single-threaded Windows Forms application.
 */
using System;
using System.Windows.Forms;
using BelvoVik.Tac.ClientServices.Host.Install;

namespace BelvoVik.Tac.ClientServices.Host
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new HeartbeatMonitor());
        }
    }
}
