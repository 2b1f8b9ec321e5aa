/*
 * A named capability profile that is itself the list of its capabilities, identified by a
 * VVolObjectUid and converted to and from DtoCapabilityProfile. Profiles come from the name
 * constructors, or from Create, which fills an empty instance through LoadState.
 * CreateThickProvisionProfile builds a fixed internal profile holding one thick space-efficiency
 * capability. Adding or removing a capability by descriptor uid changes the list and then saves
 * the whole profile to the storage given by PersistStorageManager. SaveState writes nothing for
 * internal profiles.
 */
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.Uid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiveRel.VirtualVolumes.Capabilities
{
    /// <summary>
    /// Capability profile defines virtual volume storage policy. 
    /// 
    /// This class represents one level of capabilities hierarchy. Capabilities inherited from List representing CapabilityProfile and every capability in the list represents next level of capabilities tree.
    /// </summary>
	internal class CapabilityProfile : Capabilities, ICapabilityProfile
	{
		private VVolObjectUid _uid;
		private string _name;
        private string _description;
        /// <summary>
        /// Internal profiles stay in memory only, because SaveState returns without writing them.
        /// </summary>
        private bool _isInternal;

        /// <summary>
        /// Fixed identifiers for the built-in profiles. The thick provision uid and name are used
        /// by CreateThickProvisionProfile.
        /// </summary>
        public const string DefaultCapabilityProfileUid = "f4e5bade-15a2-4805-bf8e-52318c4ce443";
        public const string ThickProvisionProfileUid = "7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1";
        public const string ThickProvisionTwoWaySyncReplicationProfileUid = "791F413B-A89D-4954-ADBA-B8D99BE046C1";

        public const string ThickProvisionTwoWaySyncReplicationProfileName = "Thick provision two-ways replication";
        public const string ThickProvisionProfileName = "ThickProvision";

		/// <summary>
		/// Create uses this constructor and then fills the fields through LoadState.
		/// </summary>
		protected CapabilityProfile()
		{

		}

		public CapabilityProfile(string name, VVolObjectUid uid, bool isInternal)
		{
            _isInternal = isInternal;
			_name = name;
			// The description starts out equal to the name.
			_description = name;
            _uid = uid;
		}

		public CapabilityProfile(string name, string description = null)
		{
			_name = name;
            _description = description;
            // Profiles made this way get a fresh uid and are not internal, so they are saved on
            // change.
            _uid = VVolObjectUid.NewUid();
		}

        public static CapabilityProfile Create(MiveRel.DTO.VirtualVolume.DtoCapabilityProfile capabilityProfile)
        {
            CapabilityProfile profile = new CapabilityProfile();
            // A null DTO makes LoadState throw VVolIncompatibleDtoTypeException.
            profile.LoadState(capabilityProfile);

            return profile;
        }

        public static CapabilityProfile CreateThickProvisionProfile()
        {
            CapabilityProfile profile = new CapabilityProfile(ThickProvisionProfileName, new VVolObjectUid(ThickProvisionProfileUid), true);
            // Builds one constraint holding the single property spaceEfficiency = Thick and
            // requests the SpaceEfficiency type, which CreateInstance maps to
            // CapabilitySpaceEfficiency.
            CapabilitySpaceEfficiency spaceEfficiency = Capability.CreateInstance(DTO.VirtualVolume.ECapabilityType.SpaceEfficiency, 

                new List<Constraints.CapabilityConstraint>() { //Constraints list
                                new Constraints.CapabilityConstraint (   
                                        new List<Properties.CapabilityProperty>()
                                        {   // Capability properties
                                            new Properties.CapabilityProperty("spaceEfficiency", MiveRel.DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.Thick)
        }                            )       }    ) as CapabilitySpaceEfficiency;

            // The as-cast yields null if the factory returned another type, and the method then
            // returns null instead of a profile.
            if (spaceEfficiency == null)
            {
                return null;
            }

            // The profile is still empty here, so the compatibility check has nothing to compare
            // against.
            profile.AddCapability(spaceEfficiency);

            return profile;
        }

        #region IStoragePersistObject
        public ObjectUid Uid
        {
            get
            {
                return _uid;
            }
        }

        public void SaveState(MiveRel.ClusterService.Common.PersistStorage.IPersistStorage storage)
		{
            // Internal profiles, such as the thick provision one, are skipped, which also makes
            // OnProfileChanged write nothing for them.
            if (_isInternal)
            {
                return;
            }

            storage.SaveObject(this.GetDtoObject());
		}

		public void LoadState(MiveRel.DTO.DtoBase objectState, MiveRel.ClusterService.Common.PersistStorage.IPersistStorage storage = null)
		{
            // Any other DTO type, or null, is rejected with VVolIncompatibleDtoTypeException.
            DtoCapabilityProfile dtoCapabilityProfile = objectState as DtoCapabilityProfile;
            if (dtoCapabilityProfile == null)
            {
                throw new VVolIncompatibleDtoTypeException();
            }

            // _isInternal is not set here, so a profile built by Create and loaded this way stays
            // non-internal.
            _uid = new VVolObjectUid(dtoCapabilityProfile.Uid);
            _name = dtoCapabilityProfile.Name;
            _description = dtoCapabilityProfile.Description;

            // Capabilities are appended to whatever the list already holds. They go through Add
            // directly, so loaded capabilities skip the compatibility check that AddCapability
            // applies.
            foreach (DtoCapability dtoCapability in dtoCapabilityProfile.Capabilities)
            {
                List<MiveRel.VirtualVolumes.Capabilities.Constraints.CapabilityConstraint> capabilityConstraints = new List<MiveRel.VirtualVolumes.Capabilities.Constraints.CapabilityConstraint>();
                foreach (DtoCapabilityConstraint dtoConstraint in dtoCapability.CapabilityConstraints)
                {
                    // Each DTO constraint becomes one CapabilityConstraint with one property per
                    // DTO property, kept in order.
                    List<MiveRel.VirtualVolumes.Capabilities.Properties.CapabilityProperty> capabilityProperties = dtoConstraint.CapabilityProperties.Select(dtoProperty => new MiveRel.VirtualVolumes.Capabilities.Properties.CapabilityProperty(dtoProperty.Name, dtoProperty.Value)).ToList();
                    capabilityConstraints.Add(new MiveRel.VirtualVolumes.Capabilities.Constraints.CapabilityConstraint(capabilityProperties));
                }

                this.Add(CapabilityDescriptorsProvider.CreateCapabilityInstance(dtoCapability.CapabilityType, capabilityConstraints));
            }
        }
		#endregion

		#region CapabilityProfileProperties
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        #endregion

        #region CapabilityProfileOperations
        /// <summary>
        /// Returns the profile itself, so changes made through this property act on the same list.
        /// </summary>
        public virtual ICapabilities Capabilities
		{
			get
			{
				return this;
			}
		}

        public ICapability GetCapability(ECapabilityType capabilityType)
        {
            // A request for Replication matches the first capability typed Replication,
            // SyncReplication or AsyncReplication. For example, a profile holding only an
            // AsyncReplication capability returns it. Other types need an exact match, and the
            // result is null when nothing matches.
            if (capabilityType == ECapabilityType.Replication)
            {
                return this.Cast<ICapability>().FirstOrDefault(capability => (capability.CapabilityType == ECapabilityType.Replication) || (capability.CapabilityType == ECapabilityType.SyncReplication) || (capability.CapabilityType == ECapabilityType.AsyncReplication));
            }

            return this.Cast<ICapability>().FirstOrDefault(capability => capability.CapabilityType == capabilityType);
        }

        public void AddCapability(string capabilityUid, List<MiveRel.DTO.DtoParameter> capabilityConstraints)
        {            
            // All given parameters go into a single constraint, which is where the parameter
            // accessors look.
            List<MiveRel.VirtualVolumes.Capabilities.Properties.CapabilityProperty> capabilityProperties = capabilityConstraints.Select(entry => new MiveRel.VirtualVolumes.Capabilities.Properties.CapabilityProperty(entry.Name, entry.Value)).ToList();
            List<MiveRel.VirtualVolumes.Capabilities.Constraints.CapabilityConstraint> propertyValues = new List<Constraints.CapabilityConstraint>()
            {
                new Constraints.CapabilityConstraint(capabilityProperties)
            };

            Capability capability = Capability.CreateInstance(capabilityUid, propertyValues);
            // An incompatible capability throws ArgumentException here, before anything is saved.
            this.Capabilities.AddCapability(capability);

            OnProfileChanged();
        }

        public void RemoveCapability(string capabilityUid)
        {
            // The uid is resolved to a descriptor only to learn its type. The first capability of
            // that type is then removed.
            CapabilityDescriptor capabilityTypeToRemove = CapabilityDescriptorsProvider.GetCapabilityDescriptor(capabilityUid);

            this.Capabilities.RemoveCapability(capabilityTypeToRemove.CapabilityType);

            // The profile is saved even when no capability of that type was present.
            OnProfileChanged();
        }
        #endregion

        public DtoCapabilityProfile GetDtoObject()
        {
            return new DtoCapabilityProfile
            {
                Uid = this._uid.ToString(),
                Name = this._name,
                Description = this._description,
                Capabilities = this.Select(capability => capability.GetDtoObject()).ToList()
            };
        }

        public string GetDtoRefObject()
        {
            // References to the profile carry only its uid string.
            return this._uid.ToString();
        }

        public bool IsInternal()
        {
            return this._isInternal;
        }

		/// <summary>
		/// Drops every capability of the profile.
		/// </summary>
		public void Delete()
		{
			// Only the in-memory list is emptied, and nothing is saved here.
			Clear();
		}

        /// <summary>
        /// The changed profile is saved at once, as a new one is when it is created.
        /// </summary>
        private void OnProfileChanged()
        {
            // Saves through the shared storage instance, and SaveState leaves internal profiles
            // unwritten.
            SaveState(PersistStorageManager.Instance.GetStorage());
        }
	}
}
