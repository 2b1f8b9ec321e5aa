// Stand-in for the storage server's COM library MiveRelXLib (not to be had here): the storage server
// of one address (ip, port), simulated in this process and kept for its lifetime. Its storage pools
// are the folders in <root>/<ip>_<port>, where <root> is the environment variable
// MIVEREL_STORAGE_POOLS (by default MiveRelStoragePools in the temp folder); a "Pool1" is made when
// there is none. It creates the image files of its devices there, has two targets ("vvols", the
// protocol endpoint for virtual volumes, and "vmware"), and reports this machine's network
// interfaces. Like a real server, its devices outlive the service that drives it: they are kept in
// Devices.txt in <root>/<ip>_<port>, written when they change and read when the server is first
// reached. Only an address of this machine (or loopback) can be connected to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace MiveRelXLib
{
    public enum MIVEREL_DEVICE_TYPE
    {
        MIVEREL_HA_DEVICE,
        MIVEREL_IMAGE_DEVICE,
        MIVEREL_DD_LSFS_DEVICE
    }

    public enum MIVEREL_FILE_TYPE
    {
        MIVEREL_IMAGE_FILE,
        MIVEREL_DD_FILE
    }

    public enum MIVEREL_COMMAND_TYPE
    {
        MIVEREL_COMMAND
    }

    public interface IAuthentificationInfo
    {
        string Login { get; set; }

        string Password { get; set; }
    }

    public interface IMiveRelServer
    {
        string IP { get; }

        int Port { get; }

        bool Connected { get; }

        IAuthentificationInfo AuthentificationInfo { get; }

        IDeviceCollection Devices { get; }

        ICollection Targets { get; }

        ICollection StoragePools { get; }

        ICollection ActiveInterfaces { get; }

        void Connect();

        void Disconnect();

        void Refresh();

        string GetServerParameter(string name);

        IDevice CreateDevice(string path, string fileName, MIVEREL_DEVICE_TYPE deviceType, IParameters parameters);

        void CreateFile(string path, string fileName, MIVEREL_FILE_TYPE fileType, IParameters parameters);

        void RemoveDeviceEx(string deviceId, bool force, IParameters parameters);

        void ExecuteCommand(MIVEREL_COMMAND_TYPE commandType, string command, IParameters parameters);
    }

    internal class AuthentificationInfoClass : IAuthentificationInfo
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }

    internal class MiveRelServerClass : IMiveRelServer
    {
        private const int IscsiPort = 3260;
        private const string DefaultPoolName = "Pool1";
        private const string TargetNamePrefix = "iqn.2008-08.com.miverel:";
        private const string DevicesFileName = "Devices.txt";

        private static readonly Dictionary<string, MiveRelServerClass> Servers = new Dictionary<string, MiveRelServerClass>();

        private readonly List<TargetClass> _targets = new List<TargetClass>();
        private readonly string _folder;
        private int _lastDeviceNumber;

        private MiveRelServerClass(string ip, int port)
        {
            IP = ip;
            Port = port;
            NodeId = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(ip + ":" + port))).ToString();
            _folder = Path.Combine(Environment.GetEnvironmentVariable("MIVEREL_STORAGE_POOLS") ?? Path.Combine(Path.GetTempPath(), "MiveRelStoragePools"), ip + "_" + port);
            _targets.Add(new TargetClass(this, TargetNamePrefix + ip + "-" + port + "-vvols", TargetClass.VVolsType));
            _targets.Add(new TargetClass(this, TargetNamePrefix + ip + "-" + port + "-vmware", "vmware"));
        }

        /// <summary>
        /// The server is made, with the devices kept in its folder, on the first call for the address.
        /// </summary>
        internal static MiveRelServerClass Get(string ip, int port)
        {
            lock (Servers)
            {
                MiveRelServerClass server;
                if (!Servers.TryGetValue(ip + ":" + port, out server))
                {
                    server = Servers[ip + ":" + port] = new MiveRelServerClass(ip, port);
                    server.LoadDevices();
                }
                return server;
            }
        }

        public string IP { get; }

        public int Port { get; }

        public bool Connected { get; private set; }

        public IAuthentificationInfo AuthentificationInfo { get; } = new AuthentificationInfoClass();

        /// <summary>
        /// The node's GUID, the same for the address in every run.
        /// </summary>
        internal string NodeId { get; }

        internal List<DeviceClass> DeviceList { get; } = new List<DeviceClass>();

        public IDeviceCollection Devices
        {
            get { return new CollectionClass(DeviceList); }
        }

        public ICollection Targets
        {
            get { return new CollectionClass(_targets); }
        }

        public ICollection StoragePools
        {
            get
            {
                if (!Directory.Exists(_folder) || Directory.GetDirectories(_folder).Length == 0)
                {
                    Directory.CreateDirectory(Path.Combine(_folder, DefaultPoolName));
                }
                return new CollectionClass(Directory.GetDirectories(_folder).OrderBy(path => path).Select(path => new StoragePoolClass(path)));
            }
        }

        /// <summary>
        /// The IPv4 addresses of this machine's interfaces that are not down, on the iSCSI port.
        /// </summary>
        public ICollection ActiveInterfaces
        {
            get
            {
                return new CollectionClass(NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nic => nic.OperationalStatus != OperationalStatus.Down)
                    .SelectMany(nic => nic.GetIPProperties().UnicastAddresses
                        .Where(address => address.Address.AddressFamily == AddressFamily.InterNetwork)
                        .Select(address => new NetworkInterfaceClass(address.Address.ToString(), address.IPv4Mask.ToString(),
                            IscsiPort.ToString(), BitConverter.ToString(nic.GetPhysicalAddress().GetAddressBytes())))));
            }
        }

        public void Connect()
        {
            CheckReachable();
            Connected = true;
        }

        public void Disconnect()
        {
            Connected = false;
        }

        /// <summary>
        /// The objects are the server's own and always current: there is nothing to reload.
        /// </summary>
        public void Refresh()
        {
        }

        public string GetServerParameter(string name)
        {
            return name == "UpdateCopyId" ? NodeId : null;
        }

        /// <summary>
        /// The file (size "Size" in MB) is made sparse and must not exist yet.
        /// </summary>
        public void CreateFile(string path, string fileName, MIVEREL_FILE_TYPE fileType, IParameters parameters)
        {
            using (var stream = new FileStream(Path.Combine(path, fileName), FileMode.CreateNew))
            {
                stream.SetLength(long.Parse(((ParametersClass)parameters)["Size"]) * 1024 * 1024);
            }
            MiveRelXClass.Log("{0}:{1} {2} {3} created", IP, Port, fileType, Path.Combine(path, fileName));
        }

        /// <summary>
        /// An image or LSFS device goes over the file made by CreateFile, attached to no target. An
        /// HA device is made on the node of the parameters and on each partner node ("partner1",
        /// "partner2") over the file "BaseName" in "Path" (made first when "CreateImage"), attached
        /// to "TargetName" as "DeviceLUN"; the node's own device is returned.
        /// </summary>
        public IDevice CreateDevice(string path, string fileName, MIVEREL_DEVICE_TYPE deviceType, IParameters parameters)
        {
            switch (deviceType)
            {
                case MIVEREL_DEVICE_TYPE.MIVEREL_IMAGE_DEVICE:
                    return AddDevice("ImageFile", "Image file", Path.Combine(path, fileName));
                case MIVEREL_DEVICE_TYPE.MIVEREL_DD_LSFS_DEVICE:
                    return AddDevice("lsfs", "LSFS Disk", Path.Combine(path, fileName));
            }

            var root = (ParametersClass)parameters;
            var haDevices = new List<DeviceClass>();
            foreach (var node in new[] { root, root.Block("partner1"), root.Block("partner2") }.Where(node => node != null))
            {
                var server = Get(node["HostName"], int.Parse(node["PortNumber"]));
                server.CheckReachable();
                if (IsYes(node["CreateImage"]))
                {
                    server.CreateFile(node["Path"], node["BaseName"], MIVEREL_FILE_TYPE.MIVEREL_IMAGE_FILE, node);
                }
                var device = server.AddDevice("HAImage", "HA Image", Path.Combine(node["Path"], node["BaseName"]));
                server.FindTarget(node["TargetName"]).Attach(device, int.Parse(node["DeviceLUN"]));
                haDevices.Add(device);
            }
            haDevices.ForEach(device => device.Partners.AddRange(haDevices.Where(partner => partner != device)));
            haDevices.ForEach(device => device.Server.SaveDevices());
            return haDevices[0];
        }

        /// <summary>
        /// An attached device is removed only when forced; its file goes with it when
        /// "deleteStoredData".
        /// </summary>
        public void RemoveDeviceEx(string deviceId, bool force, IParameters parameters)
        {
            var device = FindDevice(deviceId, candidate => candidate.DeviceId);
            if (device.Target != null && !force)
            {
                throw new COMException(string.Format("Device '{0}' is attached to target '{1}'", device.Name, device.Target.Name));
            }
            RemoveDevice(device, IsYes(((ParametersClass)parameters)["deleteStoredData"]));
        }

        /// <summary>
        /// "removeHAPartners" parts the HA device "deviceID" from its partners, removing the
        /// partner devices when "deleteDevices" (and their files when "deleteStoredData"); the
        /// targets are kept.
        /// </summary>
        public void ExecuteCommand(MIVEREL_COMMAND_TYPE commandType, string command, IParameters parameters)
        {
            var values = (ParametersClass)parameters;
            if (command != "removeHAPartners")
            {
                throw new COMException(string.Format("Unknown command '{0}'", command));
            }

            var device = FindDevice(values["deviceID"], candidate => candidate.DeviceId);
            foreach (var partner in device.Partners.ToList())
            {
                device.Partners.Remove(partner);
                partner.Partners.Remove(device);
                if (IsYes(values["deleteDevices"]))
                {
                    partner.Server.RemoveDevice(partner, IsYes(values["deleteStoredData"]));
                }
                else
                {
                    partner.Server.SaveDevices();
                }
            }
            SaveDevices();
        }

        internal DeviceClass FindDevice(string key, Func<DeviceClass, string> keyOf)
        {
            return DeviceList.FirstOrDefault(device => keyOf(device) == key)
                ?? throw new COMException(string.Format("Device '{0}' not found on {1}:{2}", key, IP, Port));
        }

        private TargetClass FindTarget(string name)
        {
            return _targets.FirstOrDefault(target => target.Name == name)
                ?? throw new COMException(string.Format("Target '{0}' not found on {1}:{2}", name, IP, Port));
        }

        private DeviceClass AddDevice(string namePrefix, string deviceType, string file)
        {
            if (!File.Exists(file))
            {
                throw new COMException(string.Format("File '{0}' not found", file));
            }
            var number = ++_lastDeviceNumber;
            var device = new DeviceClass(this, namePrefix + number, deviceType, "0x" + number.ToString("X16"), file);
            DeviceList.Add(device);
            SaveDevices();
            MiveRelXClass.Log("{0}:{1} device {2} ({3}) created over {4}", IP, Port, device.Name, deviceType, file);
            return device;
        }

        private void RemoveDevice(DeviceClass device, bool deleteFile)
        {
            device.Partners.ForEach(partner =>
            {
                partner.Partners.Remove(device);
                partner.Server.SaveDevices();
            });
            device.Target = null;
            DeviceList.Remove(device);
            SaveDevices();
            if (deleteFile)
            {
                File.Delete(device.File);
            }
            MiveRelXClass.Log("{0}:{1} device {2} removed", IP, Port, device.Name);
        }

        /// <summary>
        /// One line a device, its fields parted by tabs: name, type, id, EUI-64 id, file, target (empty
        /// when attached to none), LUN, then address, port and name of each HA partner.
        /// </summary>
        internal void SaveDevices()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllLines(Path.Combine(_folder, DevicesFileName), DeviceList.Select(device => string.Join("\t",
                new[] { device.Name, device.DeviceType, device.DeviceId, device.Eui64Id, device.File, device.Target?.Name, device.Lun.ToString() }
                    .Concat(device.Partners.SelectMany(partner => new[] { partner.Server.IP, partner.Server.Port.ToString(), partner.Name })))));
        }

        /// <summary>
        /// The devices first, then their partners, whose servers are reached (and their devices read) in turn.
        /// </summary>
        private void LoadDevices()
        {
            var file = Path.Combine(_folder, DevicesFileName);
            var lines = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('\t')).ToList() : new List<string[]>();
            foreach (var fields in lines)
            {
                DeviceList.Add(new DeviceClass(this, fields[0], fields[1], fields[2], fields[4])
                {
                    Eui64Id = fields[3], Target = fields[5] == "" ? null : FindTarget(fields[5]), Lun = int.Parse(fields[6])
                });
                _lastDeviceNumber = Math.Max(_lastDeviceNumber, Convert.ToInt32(fields[2], 16));
            }
            for (var i = 0; i < lines.Count; i++)
            {
                for (var field = 7; field < lines[i].Length; field += 3)
                {
                    DeviceList[i].Partners.Add(Get(lines[i][field], int.Parse(lines[i][field + 1])).FindDevice(lines[i][field + 2], candidate => candidate.Name));
                }
            }
        }

        private void CheckReachable()
        {
            IPAddress address;
            if (!IPAddress.TryParse(IP, out address) || !(IPAddress.IsLoopback(address) || NetworkInterface.GetAllNetworkInterfaces()
                .Any(nic => nic.GetIPProperties().UnicastAddresses.Any(local => local.Address.Equals(address)))))
            {
                throw new COMException(string.Format("Connection to {0}:{1} has failed", IP, Port));
            }
        }

        private static bool IsYes(string value)
        {
            return value == "1" || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
