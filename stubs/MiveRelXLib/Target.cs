// Stand-in for the storage server's COM library MiveRelXLib (not to be had here): an iSCSI target of
// a simulated server, with the devices attached to it by LUN. A "vvols" target is the protocol
// endpoint (proxy LU) for virtual volumes: its LUN 0 is the endpoint itself, with an EUI-64 id.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace MiveRelXLib
{
    public interface ITarget
    {
        string Name { get; }

        string type { get; }

        IDeviceCollection Devices { get; }

        string GetPropertyValue(string propertyName);

        void Refresh();

        void AttachDevice(string deviceName);

        void DetachDevice(string deviceName);
    }

    internal class TargetClass : ITarget
    {
        internal const string VVolsType = "vvols";

        private readonly MiveRelServerClass _server;

        /// <summary>
        /// 16 hex digits of the MD5 hash of node and target name: the same in every run.
        /// </summary>
        private readonly string _eui64Id;

        public TargetClass(MiveRelServerClass server, string name, string type)
        {
            _server = server;
            Name = name;
            this.type = type;
            _eui64Id = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(server.NodeId + ":" + name)), 0, 8).Replace("-", "").ToLowerInvariant();
        }

        public string Name { get; }

        public string type { get; }

        public IDeviceCollection Devices
        {
            get { return new CollectionClass(_server.DeviceList.Where(device => device.Target == this)); }
        }

        public string GetPropertyValue(string propertyName)
        {
            return propertyName == "PE_Eui64Id" && type == VVolsType ? _eui64Id : null;
        }

        /// <summary>
        /// The object is the server's own and always current: there is nothing to reload.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// The device gets the lowest free LUN; a device already attached here keeps its LUN.
        /// </summary>
        public void AttachDevice(string deviceName)
        {
            var device = _server.FindDevice(deviceName, candidate => candidate.Name);
            if (device.Target == this)
            {
                return;
            }

            var lun = 0;
            while (IsLunInUse(lun))
            {
                lun++;
            }
            Attach(device, lun);
            _server.SaveDevices();
        }

        public void DetachDevice(string deviceName)
        {
            var device = _server.FindDevice(deviceName, candidate => candidate.Name);
            if (device.Target != this)
            {
                throw new COMException(string.Format("Device '{0}' is not attached to target '{1}'", deviceName, Name));
            }
            device.Target = null;
            _server.SaveDevices();
            MiveRelXClass.Log("Device {0} detached from {1}", deviceName, Name);
        }

        internal void Attach(DeviceClass device, int lun)
        {
            if (device.Target != null)
            {
                throw new COMException(string.Format("Device '{0}' is attached to target '{1}'", device.Name, device.Target.Name));
            }
            if (IsLunInUse(lun))
            {
                throw new COMException(string.Format("LUN {0} of target '{1}' is in use", lun, Name));
            }
            device.Target = this;
            device.Lun = lun;
            MiveRelXClass.Log("Device {0} attached to {1} as LUN {2}", device.Name, Name, lun);
        }

        /// <summary>
        /// LUN 0 of a "vvols" target is the protocol endpoint itself.
        /// </summary>
        private bool IsLunInUse(int lun)
        {
            return (type == VVolsType && lun == 0) || _server.DeviceList.Any(attached => attached.Target == this && attached.Lun == lun);
        }
    }
}
