// Stand-in for the storage server's COM library MiveRelXLib (not to be had here): a device of a
// simulated server, over an image file in one of its storage pools, with the EUI-64 id, target and
// LUN the server gives it.
using System;
using System.Collections.Generic;

namespace MiveRelXLib
{
    /// <summary>
    /// Named by the code's empty device object only; no state is ever read, so none is defined.
    /// </summary>
    public enum SW_DEVICE_STATE
    {
    }

    public interface IDevice
    {
        string Name { get; }

        string DeviceType { get; }

        string DeviceId { get; }

        string TargetName { get; }

        string DeviceLUN { get; }

        string GetPropertyValue(string propertyName);

        void Refresh();
    }

    internal class DeviceClass : IDevice
    {
        /// <summary>
        /// The TargetName of a device that is attached to no target.
        /// </summary>
        private const string NoTarget = "empty";

        public DeviceClass(MiveRelServerClass server, string name, string deviceType, string deviceId, string file)
        {
            Server = server;
            Name = name;
            DeviceType = deviceType;
            DeviceId = deviceId;
            File = file;
            Eui64Id = Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        public string Name { get; }

        public string DeviceType { get; }

        public string DeviceId { get; }

        public string TargetName
        {
            get { return Target == null ? NoTarget : Target.Name; }
        }

        public string DeviceLUN
        {
            get { return Target == null ? null : Lun.ToString(); }
        }

        internal MiveRelServerClass Server { get; }

        internal string File { get; }

        /// <summary>
        /// 16 hex digits, new for every device and kept with it.
        /// </summary>
        internal string Eui64Id { get; set; }

        internal TargetClass Target { get; set; }

        internal int Lun { get; set; }

        /// <summary>
        /// The devices on the other nodes of an HA device.
        /// </summary>
        internal List<DeviceClass> Partners { get; } = new List<DeviceClass>();

        /// <summary>
        /// LunId is the 64-bit LUN id "0000D2" + LUN + LUN (16 hex digits, e.g. LUN 5 gives
        /// "0000D20000050005"); it and LunIdOutband (the LUN) exist only while the device is
        /// attached. A property the device does not have, such as "parent" (no device here lies
        /// under another), gives null.
        /// </summary>
        public string GetPropertyValue(string propertyName)
        {
            switch (propertyName)
            {
                case "Eui64Id":
                    return Eui64Id;
                case "LunId":
                    return Target == null ? null : (0x0000D20000000000UL + ((ulong)Lun << 16) + (ulong)Lun).ToString("X16");
                case "LunIdOutband":
                    return DeviceLUN;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The object is the server's own and always current: there is nothing to reload.
        /// </summary>
        public void Refresh()
        {
        }
    }
}
