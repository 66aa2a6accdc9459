// Stand-in for the installer framework, built only where the build is not on Windows: Mono's
// System.Configuration.Install is an empty shell (Install runs no OnAfterInstall, AssemblyInstaller
// runs none of an assembly's installers, InstallContext keeps the '/' in its keys).
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;

namespace System.Configuration.Install
{
    /// <summary>
    /// The parameters of an install, from "/name=value" arguments.
    /// </summary>
    public class InstallContext
    {
        public InstallContext(string logFilePath, string[] commandLine)
        {
            foreach (var argument in commandLine ?? new string[0])
            {
                var pair = argument.TrimStart('/', '-').Split(new[] { '=' }, 2);
                Parameters[pair[0]] = pair.Length > 1 ? pair[1] : string.Empty;
            }
        }

        public StringDictionary Parameters { get; } = new StringDictionary();
    }

    public class Installer : Component
    {
        public InstallContext Context { get; set; }

        public virtual void Install(IDictionary stateSaver)
        {
            OnAfterInstall(stateSaver);
        }

        public virtual void Uninstall(IDictionary savedState)
        {
        }

        protected virtual void OnAfterInstall(IDictionary savedState)
        {
        }
    }

    /// <summary>
    /// Runs the [RunInstaller(true)] installers of the assembly in a file.
    /// </summary>
    public class AssemblyInstaller : Installer
    {
        private readonly string path;

        public AssemblyInstaller(string fileName, string[] commandLine)
        {
            path = fileName;
            Context = new InstallContext(null, commandLine);
        }

        public override void Uninstall(IDictionary savedState)
        {
            foreach (var type in Assembly.LoadFrom(path).GetTypes())
            {
                if (typeof(Installer).IsAssignableFrom(type) && type.GetCustomAttribute<RunInstallerAttribute>()?.RunInstaller == true)
                {
                    var installer = (Installer)Activator.CreateInstance(type);
                    installer.Context = Context;
                    installer.Uninstall(savedState);
                }
            }
        }
    }
}
