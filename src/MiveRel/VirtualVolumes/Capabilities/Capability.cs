/*
 * Base for a capability whose settings are named properties inside a list of constraints. Typed
 * accessors in the subclasses read and write those properties through GetParameterValue and
 * SetParameterValue, and both of these look only at the first constraint. The type comes from a
 * descriptor resolved at construction. CreateInstance builds the concrete subclass either from a
 * descriptor uid or from the type enum. GetDtoObject turns the uid, the type and every constraint
 * into a transfer object.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Capabilities.Validation;
using MiveRel.DTO.VirtualVolume;

using MiveRel.VirtualVolumes.Common.Parameters;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using MiveRel.VirtualVolumes.Capabilities.Properties;

namespace MiveRel.VirtualVolumes.Capabilities
{
	/// <summary>
	/// Base class for storage system capability. It describes a high level storage functionality 
	/// provided by a particular storage array.
	/// 
	/// Capability is a SECOND level entry in capabilities hierarchy tree.
	/// </summary>
	public abstract class Capability : ICapability
	{
		private readonly CapabilityUid _uid;
		private List<Constraints.CapabilityConstraint> _constraints;
		private CapabilityDescriptor _descriptor;

		protected Capability(string uid, ECapabilityType type, List<Constraints.CapabilityConstraint> constraintValues = null)
		{
			_uid = new CapabilityUid(uid);
			// CapabilityType is read back from this descriptor on every access.
			_descriptor = CapabilityDescriptorsProvider.GetCapabilityDescriptor(type);

			_constraints = constraintValues;
			// A null list becomes an empty one, so _constraints is never null. Parameter lookups
			// still index element 0, so on an empty list they throw ArgumentOutOfRangeException.
			if (_constraints == null)
			{
				_constraints = new List<Constraints.CapabilityConstraint>(1);
			}
		}

		public virtual ObjectUid Uid
		{
			get
			{
				return _uid;
			}
		}

		public virtual DtoCapability GetDtoObject()
		{
			return new DtoCapability { Uid = this._uid.ToString(), CapabilityType = this.CapabilityType, CapabilityConstraints = this.GetDtoCapabilityConstraints() };
		}

		public IReadOnlyList<Constraints.CapabilityConstraint> PropertyValues
		{
			get
			{
				return this._constraints;
			}
		}

		public ECapabilityType CapabilityType
		{
			get
			{
				return _descriptor.CapabilityType;
			}
		}

		/// <summary>
		/// Both IsCompatible overloads ignore this instance and only delegate to the static matrix.
		/// </summary>
		public bool IsCompatible(Capability capabilityA, Capability capabilityB)
		{
			return CapabilityCompatibilityMatrix.IsCompatible(capabilityA, capabilityB);
		}

		public bool IsCompatible(Capability capabilityA, IEnumerable<Capability> capabilities)
		{
			return CapabilityCompatibilityMatrix.IsCompatible(capabilityA, capabilities);
		}

		public string GetParameterValue(string paramName)
		{
			// Only the first constraint is searched, and null is returned when no property has
			// that name.
			CapabilityProperty parameterToCheck = this._constraints[0].Properties.FirstOrDefault(prop => prop.Name.Equals(paramName));

			return parameterToCheck?.Value.ToString();
		}

		public int GetParameterValueInt(string paramName)
		{
			string parameterValue = GetParameterValue(paramName);
			if (parameterValue == null)
			{
				// A missing parameter throws KeyNotFoundException, and text that int.Parse cannot
				// read throws FormatException or OverflowException.
				throw new System.Collections.Generic.KeyNotFoundException();
			}

			return int.Parse(parameterValue);
		}
		
		public bool GetParameterValueBool(string paramName, bool defaultValue = false)
		{
			string parameterValue = GetParameterValue(paramName);
			if (parameterValue == null)
			{
				throw new System.Collections.Generic.KeyNotFoundException();
			}

			// Only "yes" in any case, or exactly "1", gives true. Any other present value, such as
			// "no" or "true", returns defaultValue, while a missing parameter throws instead of
			// using the default.
			if (string.Equals(parameterValue, "yes", System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			if (string.Equals(parameterValue, "1"))
			{
				return true;
			}

			return defaultValue;
		}

		public void SetParameterValue(string paramName, object parameterValue)
		{
			if (parameterValue == null)
			{
				throw new System.ArgumentNullException("parameterValue", "Parameter is mandatory and cannot be null or empty");
			}

			if (string.IsNullOrEmpty(paramName))
			{
				throw new System.ArgumentNullException("paramName", "Parameter is mandatory and cannot be null or empty");
			}

			// An existing property with that name is overwritten in place. An unknown name is
			// ignored and no property is added.
			CapabilityProperty parameterToSet = this._constraints[0].Properties.FirstOrDefault(prop => prop.Name.ToString() == paramName);

			if (parameterToSet != null)
			{
				parameterToSet.Value = parameterValue;
			}
		}

		public static Capability CreateInstance(string capabilityDescriptorUid, List<Constraints.CapabilityConstraint> constraintValues = null)
		{
			// The descriptor provider resolves the uid to a concrete capability.
			return CapabilityDescriptorsProvider.CreateCapabilityInstance(capabilityDescriptorUid, constraintValues);
		}

		public static Capability CreateInstance(MiveRel.DTO.VirtualVolume.ECapabilityType type, List<Constraints.CapabilityConstraint> constraintValues = null)
		{
			// Each handled enum value maps to one concrete class, and Replication yields
			// CapabilitySyncReplication. Values without a case, such as SyncReplication, throw
			// NotSupportedException.
			switch(type)
			{
				case MiveRel.DTO.VirtualVolume.ECapabilityType.AsyncReplication:
					return new CapabilityAsyncReplication(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.CacheL1:
					return new CapabilityL1Cache(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.CacheL2:
					return new CapabilityL2Cache(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.Deduplication:
					return new CapabilityDeduplication(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.DriveType:
					return new CapabilityDriveType(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.Snapshots:
					return new CapabilitySnapshots(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.SpaceEfficiency:
					return new CapabilitySpaceEfficiency(constraintValues);
				case MiveRel.DTO.VirtualVolume.ECapabilityType.Replication:
					return new CapabilitySyncReplication(constraintValues);
				default:
					throw new System.NotSupportedException(string.Format("Capability type {0} not supported", type.ToString()));
			}
		}

		internal List<DtoCapabilityConstraint> GetDtoCapabilityConstraints()
		{
			// One DTO is produced per constraint, in list order.
			return this._constraints.Select(constraint => constraint.GetDtoObject()).ToList();
		}
	}
}
