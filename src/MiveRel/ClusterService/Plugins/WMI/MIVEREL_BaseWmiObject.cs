/*
 * Base class for objects exposed through WMI. A subclass keeps its source DTO, publishes itself
 * with InstrumentationManager and revokes that registration when disposed. If publishing fails
 * because the WMI classes are not installed, the class installs them once and retries, and a
 * second failure throws. All logging goes through the plugin singleton's logger.
 */
using System;
using System.Management.Instrumentation;
using MiveRel.DTO;
using MiveRel.Utils;
using MiveRel.Utils.Log;
namespace MiveRel.ClusterService.Plugins.WMI
{
    public class MIVEREL_BaseWmiObject : IDisposable
    {
        /// <summary>
        /// This is null until WMIProviderPlugin.Initialize has run, so any logging before then
        /// throws NullReferenceException.
        /// </summary>
        protected ILogger Logger
        {
            get
            {
                return WMIProviderPlugin.Instance.Logger;
            }
        }

        public MIVEREL_BaseWmiObject()
        {
            this.InstanceID = "0";
            this.isPublished = false;
        }

        public MIVEREL_BaseWmiObject(DtoBase dataObject)
        {
            this.InstanceID = "0";
            this.baseEntityData = dataObject;
            this.isPublished = false;
        }

        /// <summary>
        /// SecondTry limits the repair to one attempt. The first installation failure installs the
        /// classes and calls Publish(true); an installation failure inside that call logs an error
        /// and throws. Any other exception from Publish passes straight out and leaves isPublished
        /// false.
        /// </summary>
        protected virtual void Publish(bool SecondTry = false)
        {
            try
            {
                InstrumentationManager.Publish(this);
                // An InstanceID of "{tmp}" is published and revoked without a log line.
                if (!this.InstanceID.Equals("{tmp}"))
                {
                    this.Logger.Info(string.Format("Instance of class was registered in WMI: {0}.InstanceID = {1}", this.GetType().Name, this.InstanceID));
                }
                this.isPublished = true;
            }
            catch (WmiProviderInstallationException)
            {
                if (!SecondTry)
                {
                    this.Logger.Warning("Detected that WMI Classes wasn't installed. Repairing right now...");
                    WmiInstaller.InstallUninstallWmiPluginClasses(true);
                    this.Logger.Warning("Retring the Publish procedure...");
                    this.Publish(true);
                }
                else
                {
                    this.Logger.Error("Failed to Publish WMI Class due to WMI Clasess installation problem");
                    throw new Exception("Failed to Publish WMI Class due to WMI Clasess installation problem");
                }
            }
        }

        protected virtual void Unpublish()
        {
            // Revoke runs only for an instance marked as published.
            if (this.isPublished)
            {
                InstrumentationManager.Revoke(this);
                if (!this.InstanceID.Equals("{tmp}"))
                {
                    this.Logger.Info(string.Format("Instance of class was unregistered from WMI: {0}.InstanceID = {1}", this.GetType().Name, this.InstanceID));
                }
            }
        }

        protected virtual void RefreshData()
        {
            if (this.bOutdated)
            {
                this.bOutdated = false;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            // The flag is set before Unpublish, so a second Dispose returns at once even if the
            // first Unpublish threw.
            this.disposed = true;
            this.Unpublish();
        }

        protected DtoBase baseEntityData;

        protected bool bOutdated;

        private bool disposed;

        /// <summary>
        /// Both constructors start this at "0", and it appears in the publish and revoke log lines.
        /// </summary>
        protected string InstanceID;

        protected bool isPublished;
    }
}
