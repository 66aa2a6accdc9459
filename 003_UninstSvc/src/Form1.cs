/*
 * Stops two Windows services and then uninstalls the executables that register them, all from the
 * form's Load event, and closes the form when done. The constructor takes the install directory
 * from this program's own folder, so both service executables are looked up beside it. Each stop
 * and uninstall call is wrapped on its own, so one failing step does not keep the later ones from
 * running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Configuration.Install;
using System.IO;

namespace UninstSvc
{
    public class Form1 : System.Windows.Forms.Form
    {
        private System.ServiceProcess.ServiceController serviceControllerFront;
        private System.ServiceProcess.ServiceController serviceControllerBack;
        /// <summary>
        /// Folder holding this executable; FrontSvc.exe and BackSvc.exe are expected to be in it.
        /// </summary>
        private String installDir;

        private System.ComponentModel.Container components = null;

        public Form1()
        {
            InitializeComponent();
            // For an executable at C:\App\UninstSvc.exe this gives C:\App, so the uninstall paths
            // become C:\App\FrontSvc.exe and C:\App\BackSvc.exe.
            installDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.serviceControllerFront = new System.ServiceProcess.ServiceController();
            this.serviceControllerBack = new System.ServiceProcess.ServiceController();
            // 
            // serviceControllerFront
            // 
            this.serviceControllerFront.ServiceName = "HroSvpAgentSiteManager";
            // 
            // serviceControllerBack
            // 
            this.serviceControllerBack.ServiceName = "HroSvpAgent";
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(264, 0);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.Text = "Service Uninstall";
            this.Load += new System.EventHandler(this.Form1_Load);

        }

        [STAThread]
        static void Main()
        {
            // Returns once Form1_Load closes the form, which ends the process.
            Application.Run(new Form1());
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Reading Status throws InvalidOperationException for a service that is not installed;
            // that is swallowed here so the remaining steps still run.
            try { StopFront(); } catch(Exception) {}
            try { StopBack(); } catch (Exception) { }

            // Uninstalling comes after both stop calls so neither service is still running while
            // it is removed.
            try { UninstallFront(); } catch (Exception) { }
            try { UninstallBack(); } catch (Exception) { }
            Close();
        }

        //Stop the front service
        private void StopFront()
        {
            //only stop the service when it is running
            if (serviceControllerFront.Status.Equals(ServiceControllerStatus.Running))
            {
                serviceControllerFront.Stop();

                // With no timeout this blocks until the service reports Stopped.
                serviceControllerFront.WaitForStatus(ServiceControllerStatus.Stopped);

                return;
            }
        }

        private void StopBack()
        {
            //only stop the service when it is running
            if (serviceControllerBack.Status.Equals(ServiceControllerStatus.Running))
            {
                serviceControllerBack.Stop();

                serviceControllerBack.WaitForStatus(ServiceControllerStatus.Stopped);

                return;
            }
        }

        /// <summary>
        /// Runs the installers inside FrontSvc.exe in uninstall mode, logging to Uninstall.log;
        /// null means no saved install state is supplied, and any exception makes the method return
        /// quietly.
        /// </summary>
        private void UninstallFront()
        {   
            try
            {
                // The path to the front service exe file
                String vstrPath = installDir + @"\FrontSvc.exe";

                // Init Service param
                String[] astrVar = new String[1] { @"/LogFile=Uninstall.log" };

                // Init install thing
                AssemblyInstaller myAssemblyInstaller = new AssemblyInstaller(vstrPath, astrVar);

                // The uninstall is now called, with no saved state
                myAssemblyInstaller.Uninstall(null);
            }
            catch (System.ArgumentException)
            {
                return;
            }
            catch (System.Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Same steps as UninstallFront, applied to BackSvc.exe.
        /// </summary>
        private void UninstallBack()
        {
            try
            {
                // The path to the back service exe file
                String vstrPath = installDir + @"\BackSvc.exe";

                // Init Service param
                String[] astrVar = new String[1] { @"/LogFile=Uninstall.log" };

                // Init install thing
                AssemblyInstaller myAssemblyInstaller = new AssemblyInstaller(vstrPath, astrVar);

                // The uninstall is now called, with no saved state
                myAssemblyInstaller.Uninstall(null);
            }
            catch (System.ArgumentException)
            {
                return;
            }
            catch (System.Exception)
            {
                return;
            }
        }

    }
}
