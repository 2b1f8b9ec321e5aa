using System;

namespace MiveRel.VirtualVolumes
{
    using MiveRel.DTO;
    using MiveRel.DTO.VirtualVolume;
    using MiveRel.VirtualVolumes.Server;

    
    /// <summary>
    /// Represents data of storage space statistics for objects used or can be used in 
    /// VVol environment.
    /// </summary>
    public class ResourceSpaceStats : IResourceSpaceStats
    {
        /// <summary>
        /// Object UID.
        /// </summary>
        private readonly string _objectId;


        /// <summary>
        /// Size in megabytes.
        /// </summary>
        private readonly int _sizeMb;


        /// <summary>
        /// Available space in megabytes.
        /// </summary>
        private readonly int _availSpaceMb;


        /// <summary>
        /// Create instance of resource space statistics.
        /// </summary>
        /// <param name="objectId">
        /// Object UID.
        /// </param>
        /// <param name="storageSpace">
        /// Storage space description.
        /// </param>
        public ResourceSpaceStats(
            string objectId, 
            IStorageSpace storageSpace)
        {
            // Values are copied at construction, so later changes to the storage space are not
            // reflected here.
            this._objectId = objectId;
            this._sizeMb = storageSpace.SizeMB;
            this._availSpaceMb = storageSpace.AvailSpaceMB;
        }


        /// <summary>
        /// Create instance of resource space statistics.
        /// </summary>
        /// <param name="objectId">
        /// Object UID.
        /// </param>
        /// <param name="sizeMB">
        /// Size in MB.
        /// </param>
        /// <param name="availSpaceMB">
        /// Available space in MB.
        /// </param>
        public ResourceSpaceStats(
            string objectId,
            int sizeMB,
            int availSpaceMB)
        {
            this._objectId = objectId;
            _sizeMb = sizeMB;
            _availSpaceMb = availSpaceMB;
        }


        /// <summary>
        /// Gets object identifier to which statistics belongs to.
        /// </summary>
        /// <value>
        /// String representation of unique object identification.
        /// </value>
        public string ObjectId
        {
            get { return this._objectId; }
        }


        /// <summary>
        /// Gets object size in MB.
        /// </summary>
        /// <value>
        /// Storage space size in MB.
        /// </value>
        public int SizeMb
        {
            get { return _sizeMb; }
        }


        /// <summary>
        /// Gets object available space in MB.
        /// </summary>
        /// <value>
        /// Available space size in MB.
        /// </value>
        public int AvailSpaceMb
        {
            get { return _availSpaceMb; }
        }


        /// <summary>
        /// Convert instance to data transfer object.
        /// </summary>
        /// <returns>
        /// Data transfer object containing current state.
        /// </returns>
        public DtoResourceSpaceStats GetDtoObject()
        {
            // The transfer object mirrors the three stored values unchanged.
            return new DtoResourceSpaceStats
            {
                ObjectId = this.ObjectId,
                SizeMb = this.SizeMb,
                AvailSpaceMb = this.AvailSpaceMb,
            };
        }
    }
}
