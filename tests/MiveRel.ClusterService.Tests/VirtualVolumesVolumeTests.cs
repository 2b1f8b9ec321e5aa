/*
 * Follows virtual volumes through creation, binding, unbinding, space stats, deletion and reload,
 * on top of the base class's fresh database. Each result is also checked on the storage server
 * itself. ServerDevice opens the server at the node's address and control port and finds the
 * device whose Eui64Id equals the volume uid. PoolFiles lists the files in the node's storage
 * space whose names start with the volume name and an underscore. Volume names carry a fresh Guid
 * where files are checked, so the pattern matches only that volume's file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MiveRel.ClusterService.DAL;
using MiveRel.DTO.Server;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Server;
using MiveRelXLib;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// Virtual volumes on the stand-in's storage servers: the device a capability profile leads to
    /// is looked up on the server the node stands for, and its file in the node's storage pool.
    /// </summary>
    public class VirtualVolumesVolumeTests : VirtualVolumesTestBase
    {
        /// <summary>
        /// 16 MB, which is 16 &lt;&lt; 20 = 16777216 bytes on disk for a thick image file.
        /// </summary>
        private const long SizeMb = 16;

        private static IDevice ServerDevice(IStorageNode node, string eui64Id)
        {
            // A new server object is made per call, so each check reflects the server's current
            // state. SingleOrDefault gives null once the device is gone and throws if two devices
            // share the id.
            return new MiveRelX().CreateServer(node.Service.IpAddress.ToString(), ControlPort).Devices.Cast<IDevice>()
                .SingleOrDefault(device => device.GetPropertyValue("Eui64Id") == eui64Id);
        }

        private static string[] PoolFiles(IStorageNode node, string volumeName)
        {
            // Assumes the node has exactly one storage space; Single throws otherwise.
            return Directory.GetFiles(node.StorageSpaces.Cast<IStorageSpace>().Single().Path, volumeName + "_*");
        }

        private static IVirtualVolume CreateVolume(IDatastore datastore, string name, string capabilityProfileUid)
        {
            // Every volume has type Data and SizeMb. A null capabilityProfileUid is accepted.
            return VirtualVolumesComponent.CreateVirtualVolume(name, SizeMb, "Data", datastore.Uid.ToString(), capabilityProfileUid);
        }

        [Fact]
        public void ImageVolumeIsCreatedBoundUnboundMeasuredAndDeleted()
        {
            IStorageNode node = BindNode();
            IDatastore datastore = CreateDatastore(new[] { CreateNodeProfile(node) }, PredefinedObjects.SingleNodeThickProvisioned.Uid);
            // The N format gives 32 hex digits with no hyphens, keeping the name unique among pool
            // files.
            string name = "image" + Guid.NewGuid().ToString("N");

            IVirtualVolume volume = CreateVolume(datastore, name, PredefinedObjects.SingleNodeThickProvisioned.Uid);
            string uid = volume.Uid.ToString();
            // A thick profile leads to an Image file device, found on the server by the volume's
            // uid.
            Assert.Equal("Image file", ServerDevice(node, uid).DeviceType);
            Assert.Equal(SizeMb << 20, new FileInfo(PoolFiles(node, name).Single()).Length);
            // The stored volume record's SerialId is the volume uid.
            Assert.Equal(uid, ClusterDAL.Instance.Volumes.SelectByUid(uid).SerialId);

            DtoVirtualVolumeHandle handle = volume.Bind().GetDtoObjects().Single();
            // The handle must point at the node's endpoint of type VirtualVolumes, not at any
            // other endpoint the node has.
            IProtocolEndpoint endpoint = node.ProtocolEndpoints.First(protocolEndpoint => protocolEndpoint.ProtocolEndpointType == EProtocolEndpointType.VirtualVolumes);
            Assert.Equal(uid, handle.VvolId);
            Assert.Equal(endpoint.Iqn, handle.ProtocolEndpoint.Iqn);
            Assert.Equal(16, handle.ProtocolEndpoint.Eui64Id.Length);
            // The LUN in the handle is the one the server reports for the device.
            Assert.Equal(ServerDevice(node, uid).GetPropertyValue("LunId"), handle.LunId);
            Assert.Equal(EVirtualVolumeState.VirtualVolumeBinded, volume.State);

            // After unbind there are no handles and the device's target reads empty. A second
            // unbind throws InvalidOperationException.
            volume.Unbind();
            Assert.Equal(0, volume.GetHandles().Count);
            Assert.Equal("empty", ServerDevice(node, uid).TargetName);
            Assert.Throws<InvalidOperationException>(() => volume.Unbind());

            IResourceSpaceStats stats = VirtualVolumesComponent.GetSpaceStatsForVirtualVolume(new[] { uid }).Single();
            // SizeMb is cast to int because object arrays compare by Equals, and a boxed long 16
            // does not equal a boxed int 16.
            Assert.Equal(new object[] { uid, (int)SizeMb }, new object[] { stats.ObjectId, stats.SizeMb });

            // Deletion must remove the volume everywhere: from the component, the server's
            // devices, the pool folder and the database.
            VirtualVolumesComponent.DeleteObject(uid);
            Assert.Null(VirtualVolumesComponent.GetVirtualVolume(uid));
            Assert.Null(ServerDevice(node, uid));
            Assert.Empty(PoolFiles(node, name));
            Assert.Null(ClusterDAL.Instance.Volumes.SelectByUid(uid));
        }

        [Fact]
        public void ThinProvisionedProfileLeadsToAnLsfsVolume()
        {
            IStorageNode node = BindNode();
            ICapabilityProfile thin = VirtualVolumesComponent.CreateCapabilityProfile("thin", null);
            // ThinProvisioned on spaceEfficiency is what leads to an LSFS Disk device instead of
            // an image file.
            thin.AddCapability("spaceEfficiency", Parameters("spaceEfficiency", "ThinProvisioned"));
            IDatastore datastore = CreateDatastore(new[] { CreateNodeProfile(node) }, thin.Uid.ToString());
            string name = "lsfs" + Guid.NewGuid().ToString("N");

            IVirtualVolume volume = CreateVolume(datastore, name, thin.Uid.ToString());

            Assert.Equal("LSFS Disk", ServerDevice(node, volume.Uid.ToString()).DeviceType);
            Assert.Single(PoolFiles(node, name));

            // The server refuses to attach a device that is attached elsewhere, and the bind fails with it.
            ITarget vmware = new MiveRelX().CreateServer(node.Service.IpAddress.ToString(), ControlPort).Targets.Cast<ITarget>().Single(target => target.type == "vmware");
            string deviceName = ServerDevice(node, volume.Uid.ToString()).Name;
            // The device is attached to the vmware target before binding. The bind then fails with
            // the server's COMException, and after the detach the same bind yields one handle.
            vmware.AttachDevice(deviceName);
            Assert.Throws<COMException>(() => volume.Bind());
            vmware.DetachDevice(deviceName);
            Assert.Single(volume.Bind().GetDtoObjects());
        }

        [Fact]
        public void HaVolumeNeedsAsManyNodesAsReplicationWays()
        {
            IDatastore datastore = CreateDatastore(new[] { CreateNodeProfile(BindNode()) }, PredefinedObjects.TwoNodeSyncReplication.Uid);

            // Two replication ways with one node in the datastore refuse the volume, and the
            // datastore keeps no partial volume.
            Assert.Throws<VirtualVolumeException>(() => CreateVolume(datastore, "ha", PredefinedObjects.TwoNodeSyncReplication.Uid));
            Assert.Empty(datastore.Volumes);
        }

        [Fact]
        public void VolumeNeedsItsDatastoreAndAProfileOfIt()
        {
            IDatastore datastore = CreateDatastore(new[] { CreateNodeProfile(BindNode()) }, PredefinedObjects.SingleNodeThickProvisioned.Uid);

            // An unknown datastore uid is not found.
            Assert.Throws<VVolObjectNotFoundException>(() => VirtualVolumesComponent.CreateVirtualVolume("v", SizeMb, "Data", Guid.NewGuid().ToString(), null));
            // A capability profile that is not one of the datastore's is also not found.
            Assert.Throws<VVolObjectNotFoundException>(() => CreateVolume(datastore, "v", PredefinedObjects.VmWareThickProvisionProfile.Uid));
            // Type Other is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => VirtualVolumesComponent.CreateVirtualVolume("v", SizeMb, "Other", datastore.Uid.ToString(), null));
            // With no capability profile the volume is created, and its datastore lists it.
            Assert.Equal(1, CreateVolume(datastore, "v", null).DataStore.Volumes.Count);
        }

        [Fact]
        public void DatastoreWithVolumesIsNotDeleted()
        {
            IDatastore datastore = CreateDatastore(new[] { CreateNodeProfile(BindNode()) }, PredefinedObjects.SingleNodeThickProvisioned.Uid);
            CreateVolume(datastore, "v", null);

            // A datastore holding a volume cannot be deleted, and it is still there afterwards.
            Assert.Throws<InvalidOperationException>(() => VirtualVolumesComponent.DeleteObject(datastore.Uid.ToString()));
            Assert.NotNull(VirtualVolumesComponent.GetDatastore(datastore.Uid.ToString()));
        }

        [Fact]
        public void ObjectsComeBackFromTheDatabaseAfterReset()
        {
            IStorageNode node = BindNode();
            IStorageNodeProfile nodeProfile = CreateNodeProfile(node);
            ICapabilityProfile thick = VirtualVolumesComponent.CreateCapabilityProfile("thick", null);
            thick.AddCapability("spaceEfficiency", Parameters("spaceEfficiency", "Thick"));
            IDatastore datastore = CreateDatastore(new[] { nodeProfile }, thick.Uid.ToString());
            IVirtualVolume volume = CreateVolume(datastore, "reloaded", thick.Uid.ToString());
            // LUN ids are captured before the reset so they can be compared with the reloaded
            // handles.
            List<string> handles = volume.Bind().GetDtoObjects().Select(handle => handle.LunId).ToList();

            // The reload drops the in-memory objects. Everything checked below must come back from
            // the database.
            VirtualVolumesComponent.Reset();
            VirtualVolumesComponent.Initialize(null, ClusterDAL.Instance.PersistStorage, true);

            // The node, profile endpoints, capability, datastore membership, handles and name all
            // survive the reload.
            Assert.Equal(node.Uid.ToString(), VirtualVolumesComponent.GetStorageNodes().Single().GetDtoObject().Uid);
            Assert.Equal(2, VirtualVolumesComponent.GetStorageNodeProfile(nodeProfile.Uid.ToString()).ProtocolEndpoints.Count);
            Assert.Equal(1, VirtualVolumesComponent.GetCapabilityProfile(thick.Uid.ToString()).Capabilities.Count);
            Assert.Single(VirtualVolumesComponent.GetDatastore(datastore.Uid.ToString()).StorageNodes);
            IVirtualVolume reloaded = VirtualVolumesComponent.GetVirtualVolume(volume.Uid.ToString());
            Assert.Equal(handles, reloaded.GetHandles().GetDtoObjects().Select(handle => handle.LunId));
            Assert.Equal("reloaded", reloaded.Name);

            // The volume's capability profile comes back too: a reloaded bound volume is unbound and deleted.
            reloaded.Unbind();
            // Deleting after the reload works only if the volume's references were restored.
            VirtualVolumesComponent.DeleteObject(volume.Uid.ToString());
            Assert.Null(VirtualVolumesComponent.GetVirtualVolume(volume.Uid.ToString()));
        }
    }
}
