// Stand-in for FrontSvc.exe (HroSvpAgentSiteManager) and, built with BACK, BackSvc.exe
// (HroSvpAgent): the product's two service programs, which run nothing here. Their installer
// removes the service from the service manager on uninstall.
using System.ComponentModel;
using System.ServiceProcess;

namespace ServiceStandIn
{
    [RunInstaller(true)]
    public class ProjectInstaller : ServiceInstaller
    {
        public ProjectInstaller()
        {
#if BACK
            ServiceName = "HroSvpAgent";
#else
            ServiceName = "HroSvpAgentSiteManager";
#endif
        }

        static void Main()
        {
        }
    }
}
