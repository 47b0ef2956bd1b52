/*
 * Registers the program as an automatically starting Windows service run under the LocalSystem
 * account. The constructor builds the process and service installers, and the install hooks read
 * the service name from them. Before install, any existing service with that name is stopped and
 * unregistered. After install, the service is started, and before uninstall it is stopped if it is
 * still running.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

namespace VeldeVik
{
    /// <summary>
    /// Lets InstallUtil discover this installer.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller serviceProcessInstaller;
        /// <summary>
        /// Its ServiceName is the key that all three install hooks use to find the service.
        /// </summary>
        private ServiceInstaller serviceInstaller;
        private IContainer components = null;

        public ProjectInstaller()
        {
            InitializeComponent();
        }
        protected override void OnAfterInstall(IDictionary savedState)
        {
            ServiceController serviceController = new ServiceController(serviceInstaller.ServiceName);
            // Automatic start type only applies at boot, so the service is started right after
            // registration.
            serviceController.Start();
        }
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            ServiceController serviceController = new ServiceController(serviceInstaller.ServiceName);
            // A stop is requested only when the service is not already stopped; unlike
            // OnBeforeInstall, this does not wait for the Stopped state.
            if (serviceController.Status != ServiceControllerStatus.Stopped) serviceController.Stop();
        }
        protected override void OnBeforeInstall(IDictionary savedState)
        {
            // Without an AssemblyCompanyAttribute the cast gives null, and reading Company throws
            // before any service is touched.
            string companyName = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute), false)).Company;
            string cmdLine = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companyName);
            cmdLine = System.IO.Path.Combine(cmdLine, System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
            // The match is an exact, case-sensitive ServiceName comparison; null means there is no
            // earlier registration, so the method returns early.
            var serviceService = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName.Equals(serviceInstaller.ServiceName));

            if (serviceService == null) return;
            // A running service is stopped before its registration is removed.
            if (serviceService.Status == ServiceControllerStatus.Running)
            {
                serviceService.Stop();
                // There is no timeout, so this blocks until the service reports Stopped.
                serviceService.WaitForStatus(ServiceControllerStatus.Stopped);
            }
            // A fresh installer with only the service name removes the earlier registration, so
            // the install that follows does not hit an existing service.
            ServiceInstaller uninstaller = new ServiceInstaller();
            // The combined path becomes this context's log file,
            // CommonApplicationData\company\assembly name.
            uninstaller.Context = new InstallContext(cmdLine, null);
            uninstaller.ServiceName = serviceInstaller.ServiceName;
            uninstaller.Uninstall(null);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The service installer is added after the process installer, so the LocalSystem account
        /// is set up before the service is registered.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller
            // 
            this.serviceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            // 
            // serviceInstaller
            // 
            this.serviceInstaller.Description = "Serviço da aplicação SelleZa";
            this.serviceInstaller.DisplayName = "SelleZa Service";
            this.serviceInstaller.ServiceName = "SelleZaService";
            this.serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller,
            this.serviceInstaller});

        }
    }
}
