/*
 * Wraps a network interface with a usage purpose and a uid built from the interface's IP address
 * and port, and converts it to a DTO. The port is held as a string on the interface and parsed to
 * an int both when the uid is built and each time a DTO is made. The usage purpose is the only
 * value that can change after construction.
 */
using System;

using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    internal class NetworkInterfaceProfile : INetworkInterfaceProfile, IVVBaseObject
    {
        private ENetworkInterfaceUsagePurpose _interfaceUsagePurpose;
        private readonly INetworkInterface _interfaceInstance;
        private readonly NetworkInterfaceUid _uid;

        private NetworkInterfaceProfile()
        {
        }

        internal NetworkInterfaceProfile(INetworkInterface interfaceInstance, ENetworkInterfaceUsagePurpose usingUsagePurpose = ENetworkInterfaceUsagePurpose.Default)
        {
            if (interfaceInstance == null)
            {
                throw new ArgumentNullException("interfaceInstance");
            }

            _interfaceInstance = interfaceInstance;
            _interfaceUsagePurpose = usingUsagePurpose;

            // Int32.Parse throws on a port string that is not numeric, so construction fails
            // before any uid exists.
            _uid = new NetworkInterfaceUid(_interfaceInstance.IPAddress, Int32.Parse(_interfaceInstance.Port));
        }

        public ENetworkInterfaceUsagePurpose InterfaceUsagePurpose
        {
            get { return _interfaceUsagePurpose; }
        }

        public INetworkInterface Interface
        {
            get { return _interfaceInstance; }
        }

        public DtoNetworkInterfaceProfile GetDtoObject()
        {
            DtoNetworkInterfaceProfile networkInterface = new DtoNetworkInterfaceProfile()
            {
                Uid = _uid.ToString(),

                InterfaceUsagePurpose = _interfaceUsagePurpose,

                NetAddress = _interfaceInstance.IPAddress,
                PortNumber = Int32.Parse(_interfaceInstance.Port)
            };
            return networkInterface;
        }

        public ObjectUid Uid
        {
            get { return _uid; }
        }

        /// <summary>
        /// Changes only the usage purpose; the uid stays based on the address and port.
        /// </summary>
        internal void SetNetworkInterfaceUsage(ENetworkInterfaceUsagePurpose value)
        {
            _interfaceUsagePurpose = value;
        }
    }
}
