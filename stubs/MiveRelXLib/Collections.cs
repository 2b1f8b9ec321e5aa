// Stand-in for the storage server's COM library MiveRelXLib (not to be had here): the collections a
// simulated server hands out (devices, targets, storage pools, network interfaces), its storage pools
// (folders on this machine, their sizes read from the drive that holds them) and its network
// interfaces (this machine's own).
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace MiveRelXLib
{
    public interface ICollection : IEnumerable
    {
        int Count { get; }
    }

    public interface IDeviceCollection : ICollection
    {
    }

    public interface IStoragePool
    {
        string Name { get; }

        string Path { get; }

        int SizeMB { get; }

        int AvailSpaceMB { get; }
    }

    public interface INetworkInterface
    {
        string IPAddress { get; }

        string SubnetMask { get; }

        string Port { get; }

        string MACAddress { get; }
    }

    /// <summary>
    /// A copy of the server's objects taken when the collection is asked for.
    /// </summary>
    internal class CollectionClass : List<object>, IDeviceCollection
    {
        public CollectionClass(IEnumerable<object> items)
            : base(items)
        {
        }
    }

    internal class StoragePoolClass : IStoragePool
    {
        private const long BytesInMB = 1024 * 1024;

        public StoragePoolClass(string path)
        {
            Path = path;
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public string Path { get; }

        public int SizeMB
        {
            get { return (int)(new DriveInfo(Path).TotalSize / BytesInMB); }
        }

        public int AvailSpaceMB
        {
            get { return (int)(new DriveInfo(Path).AvailableFreeSpace / BytesInMB); }
        }
    }

    internal class NetworkInterfaceClass : INetworkInterface
    {
        public NetworkInterfaceClass(string ipAddress, string subnetMask, string port, string macAddress)
        {
            IPAddress = ipAddress;
            SubnetMask = subnetMask;
            Port = port;
            MACAddress = macAddress;
        }

        public string IPAddress { get; }

        public string SubnetMask { get; }

        public string Port { get; }

        public string MACAddress { get; }
    }
}
