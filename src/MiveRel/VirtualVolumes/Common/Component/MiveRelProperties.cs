/*
 * String keys and values used as property, command, module and value names: device, HA node,
 * cache, image and LSFS properties, command request and response properties, and the text forms of
 * boolean, cache-mode, CHAP, initialization and LSFS-mode values. Every member except
 * NodePropertyNamePrefix is a compile-time constant, and const values are copied into each calling
 * assembly when it compiles, so changing one means rebuilding those callers. Several constants
 * share the same text, so lookups by text cannot tell them apart.
 */
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Common.Component
{
    public static class MiveRelProperties
    {

        /// <summary>
        /// Same text as Devices.DevicePropEui64Id, so the two compare equal as strings.
        /// </summary>
        public const string TargetPropEui64Id = "Eui64Id";

        // service properties
        public const string ServiceUpdateCopyId = "UpdateCopyId";


        #region Devices constants
        public static class Devices
        {
            /// <summary>
            /// The text is all lower case, unlike most keys here; a case-sensitive lookup needs it
            /// exactly so.
            /// </summary>
            public const string DeviceAsyncMode = "asyncmode";
            /// <summary>
            /// HaFileSize, Node.ImageSize, Image.ImageFileSize and Lsfs.StorageSize all have this
            /// same text, "Size".
            /// </summary>
            public const string DeviceSize = "Size";

            public const string DevicePropEui64Id = "Eui64Id";
            /// <summary>
            /// This key, Commands.Props.LunId ("lunId") and VVolExtension.OwnLun ("lun") differ in
            /// case or wording; a case-sensitive comparison treats each one as distinct.
            /// </summary>
            public const string DevicePropLunId = "LunId";
            public const string DevicePropParent = "parent";
            public const string DevicePropLunIdOutband = "LunIdOutband";
            

            public static class Ha
            {
                public const string HaFileSize = "Size";
                /// <summary>
                /// Same text as Commands.Modules.Image.
                /// </summary>
                public const string ImageFile = "ImageFile";
                public const string InitMethod = "InitializationMethod";
                public const string SyncStatus = "ha_synch_status";
                public const string SyncPercents = "ha_synch_percent";

                /// <summary>
                /// There are two partner keys, while NodePropertyNamePrefix has three entries.
                /// </summary>
                public const string PartnerNode1 = "partner1";
                public const string PartnerNode2 = "partner2";

                /// <summary>
                /// Three prefixes for node positions 0 to 2; readonly fixes only the array
                /// reference, so its elements can still be reassigned and must be left unchanged.
                /// </summary>
                public static readonly string[] NodePropertyNamePrefix =
                {
                    "first",
                    "second",
                    "third"
                };

                /// <summary>
                /// Node keys sit under Ha, so their full path is MiveRelProperties.Devices.Ha.Node.
                /// </summary>
                public static class Node
                {
                    public const string CreateImage = "CreateImage";
                    public const string HostName = "HostName";
                    public const string PortNumber = "PortNumber";
                    public const string UserName = "UserName";
                    public const string Password = "Password";
                    public const string ImageSize = "Size";
                    public const string ImagePath = "Path";
                    public const string ImageName = "BaseName";
                    public const string AutoSynchEnabled = "NodeAutoSynchEnabled";
                    public const string AluaOptimized = "ALUAOptimized";
                    public const string SyncInterface = "SyncInterface";
                    public const string HbInterface = "HBInterface";

                    public const string SyncSessionCount = "SynchSessionsCount";
                    public const string AuthChapType = "ChapType";
                    public const string AuthChapLogin = "ChapLogin";
                    public const string AuthChapPassword = "ChapPassword";
                    public const string AuthMChapName = "MChapName";
                    public const string AuthMChapSecret = "MChapSecret";
                    public const string PoolName = "PoolName";

                    #region VVolume properties
                    /// <summary>
                    /// Nested under Node, so the full path is Devices.Ha.Node.VVolExtension; its
                    /// TargetName has the same text as Commands.Props.TargetName.
                    /// </summary>
                    public static class VVolExtension
                    {
                        public const string CreateNewTarget = "CreateNewTarget";
                        public const string DeviceLun = "DeviceLUN";
                        public const string TargetName = "TargetName";
                        public const string PartnerLun = "PartnerLUN";
                        public const string OwnLun = "lun";
                        public const string CreateTarget = "CreateTarget";
                    }
                    #endregion // VVolume properties
                }
            }

            public static class Cache
            {
                public const string Size = "CacheSizeMB";
                public const string Mode = "CacheMode";
            }

            public static class CacheL2
            {
                public const string Mode = "L2CacheMode";
                public const string Size = "L2CacheSizeMB";
                public const string Storage = "L2CacheStorage";
            }

            public static class Image
            {
                public const string ImageFileSize = "Size";
            }

            public static class Lsfs
            {
                public const string StorageSize = "Size";
                public const string BlockSize = "BlockSize";
                public const string Compressed = "Compressed";
                public const string DataPath = "DataPath";
                /// <summary>
                /// The key text is spelled DefferedCreation, unlike the constant name; lookups must
                /// use the text exactly as written.
                /// </summary>
                public const string DeferredCreation = "DefferedCreation";
                public const string SupportDeletion = "SupportDeletion";
                public const string SnapshotsDisabled = "SnapshotsDisabled";
                public const string DeduplicationEnabled = "DeduplicationEnabled";
                public const string PhySectorSize = "PhysicalSectorSize";
                public const string SectorSize = "LogicalSectorSize";

                public const string VLun = "VLun";
                /// <summary>
                /// Same text as Commands.Props.SnapshotId.
                /// </summary>
                public const string SnapshotId = "SnapshotID";
                public const string AutoDefrag = "AutoDefrag";
                
                public const string IsEsxCompatibleMode = "IsEsxCompatibleMode";


                /// <summary>
                /// Normal, ReadOnly, NoDedupe
                /// </summary>
                public const string Mode = "Mode";
            }
        }
        #endregion // Devices constants

        #region Commands constants
        public static class Commands
        {
            public const string ModuleId = "moduleid";

            public const string Plugin = "plugin";
            public const string RemoveHaPartners = "removeHAPartners"; 
            public const string CreateDir = "cmdCreateDir";
            public const string DeviceId = "deviceID";

            public static class Modules
            {
                public const string Lsfs = "lsfs";
                public const string Image = "ImageFile";
                public const string HA = "HAImage";
            }

            public static class Props
            {

                public const string DeleteStoredData = "deleteStoredData";
                public const string DeleteServiceData = "deleteServiceData";
                public const string DeleteTarget = "deleteTarget";
                public const string DeleteDevices = "deleteDevices";

                public const string TargetName = "TargetName";
                public const string LunId = "lunId";

                public const string Path = "path";

                #region snapshot params
                public const string SnapshotId = "SnapshotID";
                /// <summary>
                /// Same text as ResponseProps.SerialId.
                /// </summary>
                public const string SnapshotSerialId = "serialId";

                public const string SnapshotName = "snapshotName";
                public const string AsyncSnapshot = "async";
                public const string AsyncAdd = "AsyncAdd";
                #endregion // snapshot params
            }

            public static class ResponseProps
            {
                #region create snapshot props

                /// <summary>
                /// Same text as Snapshots.PrepareBefore, so the request and the response use one
                /// key.
                /// </summary>
                public const string IsPreparedToSnapshot = "PrepareBeforeSnapshot";
                public const string SerialId = "serialId";
                /// <summary>
                /// The constant is named SnapshotUid, but its key text is SnapshotOffset; lookups
                /// use the text.
                /// </summary>
                public const string SnapshotUid = "SnapshotOffset";
                public const string SnapshotResultCode = "ResultCode";
                #endregion create snapshot props
            }

            public static class Snapshots
            {
                public const string PrepareBefore = "PrepareBeforeSnapshot";
                public const string GenerateSerialId = "GenerateSerialId";

                #region scsi commands
                public const string Create = "createSnapshot";
                public const string Delete = "deleteSnapshot";
                #endregion scsi commands
            }
        }
        #endregion // Commands constants

        #region Values constants
        public static class Values
        {
            /// <summary>
            /// Three boolean encodings: yes/no, 1/0 and true/false. Strings compare as text, so
            /// "yes", "1" and "true" never equal each other.
            /// </summary>
            public const string Yes = "yes";
            public const string No = "no";
            public const string NumYes = "1";
            public const string NumNo = "0";

            public const string True = "true";
            public const string False = "false";

            /// <summary>
            /// Text forms of the write-back, write-through and no-cache modes; CacheNo and
            /// ChapType.None are both "none".
            /// </summary>
            public const string CacheWb = "wb";
            public const string CacheWt = "wt";
            public const string CacheNo = "none";
            /// <summary>
            /// The marker text "empty", which differs from the empty string.
            /// </summary>
            public const string PropertyNotFound = "empty";

            public static class ChapType
            {
                public const string None = "none";
                public const string Chap = "CHAP";
                public const string MutualChap = "MutualChap";
            }

            /// <summary>
            /// The reverse of NumYes and NumNo: optimized is "0" and not optimized is "1".
            /// </summary>
            public const string EaluaOptimizedYes = "0";
            public const string EaluaOptimizedNo = "1";

            /// <summary>
            /// Same text as NumNo and EaluaOptimizedYes; only the key it is sent under tells them
            /// apart.
            /// </summary>
            public const string LsfsBlockSizeAuto = "0";

            /// <summary>
            /// Five methods; the three SyncFrom values match the three NodePropertyNamePrefix
            /// entries in count, first to third.
            /// </summary>
            public static class HaDeviceInitializeMethod
            {
                public const string Clear = "Clear";
                public const string NotSynchronize = "NotSynchronize";
                public const string SyncFromFirst = "SyncFromFirst";
                public const string SyncFromSecond = "SyncFromSecond";
                public const string SyncFromThird = "SyncFromThird";
            }

            /// <summary>
            /// Numeric strings for the modes named in the Lsfs.Mode comment: "1" Normal, "2"
            /// ReadOnly, "3" NoDedupe; no mode has "0".
            /// </summary>
            public static class LsfsMode
            {
                public const string Normal = "1";
                public const string ReadOnly = "2";
                public const string NoDedupe = "3";
            }

            #region snapshot values
            public const string SnapshotPrepareStatusCompleted = "Completed";
            #endregion // snapshot values
        }
        #endregion // Values constants
    }
}
