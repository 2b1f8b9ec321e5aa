/*
 * Holds the fixed description of one capability: its type, uid, display name, description text and
 * the descriptors of its properties, plus a conversion to a DTO. CapabilityDescriptorsProvider
 * builds its descriptors once in a static table and hands out the same instances on each lookup,
 * so every field is readonly and no member changes state after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Capabilities
{
    /// <summary>
    /// Represents description of capability
    /// </summary>
    internal class CapabilityDescriptor : ICapabilityDescriptor
    {

        #region Constructors

        /// <summary>
        /// Creates new instance of CapabilityDescriptor
        /// </summary>
        /// <param name="capabilityType">Capability Type</param>
        /// <param name="capabilityUid">Capability unique identifier</param>
        /// <param name="friendlyName">Capability friendly name</param>
        /// <param name="description">Capability description</param>
        /// <param name="properties">List of capability properties</param>
        public CapabilityDescriptor(ECapabilityType capabilityType, CapabilityUid capabilityUid, String friendlyName, String description, List<ICapabilityPropertyDescriptor> properties)
        {
            _capabilityType = capabilityType;
            _uid = capabilityUid;
            _friendlyName = friendlyName;
            _description = description;
            // The caller's list is stored by reference, not copied, so later changes made through
            // that list show up in Properties and in the DTO.
            _propertyDescriptors = properties;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns object's dto representation
        /// </summary>
        /// <returns>DTO object</returns>
        public DtoCapabilityDescriptor GetDtoObject()
        {
            // Builds a new DTO on every call: the uid becomes its string form, and each property
            // descriptor converts itself through its own GetDtoObject into a fresh list, so the
            // DTO does not share the descriptor's list; a null property list makes Select throw
            // ArgumentNullException.
            return new DtoCapabilityDescriptor
            {
                Uid = _uid.ToString(),
                CapabilityType = _capabilityType,
                FriendlyName = _friendlyName,
                Description = _description,
                PropertyDescriptors = _propertyDescriptors.Select(entry => entry.GetDtoObject()).ToList()
            };
        }
        #endregion

        #region Public Properties

        //Capability Uid
        public ObjectUid Uid
        {
            get
            {
                // The stored CapabilityUid is returned through its base type ObjectUid, which is
                // what the provider's string lookup compares against.
                return _uid;
            }
        }

        //Capability friendly name
        public String FriendlyName
        {
            get { return _friendlyName; }
        }

        //Capability description string
        public String Description
        {
            get { return _description; }
        }

        //List of capability property descriptors
        public IReadOnlyList<ICapabilityPropertyDescriptor> Properties
        {
            // The same list instance given to the constructor is returned, only typed as
            // read-only.
            get { return _propertyDescriptors; }
        }

        public ECapabilityType CapabilityType
        {
            get { return _capabilityType; }
        }
        #endregion

        #region Private Fields

        private readonly ECapabilityType _capabilityType;
        private readonly CapabilityUid _uid;
        private readonly String _friendlyName;
        private readonly String _description;

        private readonly List<ICapabilityPropertyDescriptor> _propertyDescriptors;

        #endregion

    }
}
