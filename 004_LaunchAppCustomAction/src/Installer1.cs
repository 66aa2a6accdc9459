/*
 * After installation, reads the AppLocation installer parameter, writes it to a temp-folder log,
 * and passes three executable paths under that folder to HiTrack.WinFirewall.WhiteListApp. The
 * constructor creates the components container, which Dispose releases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;

namespace LaunchAppCustomAction
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling discover and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        private IContainer components;

        public Installer1()
        {
            InitializeComponent();
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            string spaFolder = Context.Parameters["AppLocation"];

            // Log the data for our own purposes.
            using (StreamWriter strW = new StreamWriter(Path.GetTempPath() + @"HRO_SPA_Install.log", false))
            {
                // The file is overwritten on each install and holds only the folder value.
                strW.Write(spaFolder);
            }
                
            // White list our apps
            try
            {
                // Plain concatenation, so AppLocation must end with a separator: "C:\App\" gives
                // "C:\App\ServiceMgr.exe", but "C:\App" gives "C:\AppServiceMgr.exe".
                string ServiceProcessorAgentServiceManagerExe = spaFolder + "ServiceMgr.exe";
                string ServiceProcessorAgentSiteManagerExe = spaFolder + "FrontSvc.exe";
                string ServiceProcessorAgentWebServiceExe = spaFolder + "BackSvc.exe";

                // Any exception is caught and ignored, and a failing call skips the ones after it.
                HiTrack.WinFirewall.WhiteListApp("Draviria Remote Ops Service Processor Agent Service Manager", ServiceProcessorAgentServiceManagerExe);
                HiTrack.WinFirewall.WhiteListApp("Draviria Remote Ops Service Processor Agent Site Manager", ServiceProcessorAgentSiteManagerExe);
                HiTrack.WinFirewall.WhiteListApp("Draviria Remote Ops Service Processor Agent", ServiceProcessorAgentWebServiceExe);
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
