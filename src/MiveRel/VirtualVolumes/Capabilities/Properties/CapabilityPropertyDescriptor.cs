/*
 * Read-only description of one capability property whose default value has type TValueType. The
 * constructor stores its arguments and takes the constraint type from the allowed values. The
 * interface getters return the stored fields, and GetDtoObject copies them into a transfer object,
 * converting each allowed value through its own GetDtoObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties.Types;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Capabilities.Properties
{
    internal class CapabilityPropertyDescriptor<TValueType>: ICapabilityPropertyDescriptor
    {
        #region  private parameters
        private readonly CapabilityUid _uid;

        private readonly bool _hint;

        private readonly bool _isMandatory;

        private readonly string _requirementsTypeHint;

        private readonly TValueType _defaultValue;

        private readonly string _name;

        private readonly string _description;

        private readonly ECapabilityPropertyConstraintType _constraintType;

        /// <summary>
        /// May be null when no allowed values are given; AllowedValues then returns null too.
        /// </summary>
        private readonly List<ICapabilityPropertyConstraint> _allowedValues;
        #endregion  //private parameters


        public CapabilityPropertyDescriptor( CapabilityUid uid, string name, string description, bool hint , bool isMandatory ,
            TValueType defaultValue, string requirementsTypeHint = "", List<ICapabilityPropertyConstraint> allowedValues = null)
        {
            _uid = uid;
            _hint = hint;
            _isMandatory = isMandatory;
            _requirementsTypeHint = requirementsTypeHint;
            _defaultValue = defaultValue;
            _name = name;
            _description = description;

            _constraintType = ECapabilityPropertyConstraintType.Undefined;
            _allowedValues = allowedValues;

            // Only the first entry sets the constraint type: a list whose first entry is a
            // RangeType gives Range, whatever the later entries are; a null or empty list leaves
            // Undefined.
            if ((_allowedValues != null) && (_allowedValues.Count > 0))
            {
                _constraintType = _allowedValues[0].ConstraintType;
            }
        }

        #region ICapabilityPropertyDescriptor
        public bool Hint { get { return _hint; } }

        /// <summary>
        /// Comes from the type argument; for TValueType long, the transfer object below gets the
        /// name Int64.
        /// </summary>
        public Type ValueType { get { return typeof(TValueType); } }

        public ECapabilityPropertyConstraintType ConstraintType { get {return _constraintType;} }

        public ObjectUid Uid { get { return _uid; } }


        public bool IsMandatory { get { return _isMandatory; } }

        public IReadOnlyList<ICapabilityPropertyConstraint> AllowedValues { get { return _allowedValues; } }

        /// <summary>
        /// Boxes the default value when TValueType is a value type.
        /// </summary>
        public object DefaultValue { get { return _defaultValue; } }

        public string Name { get { return _name; } }

        public string Description { get { return _description; } }

        public DtoCapabilityPropertyDescriptor GetDtoObject()
        {
            var result =  new DtoCapabilityPropertyDescriptor()
            {
                Uid =  _uid.ToString(),
                Hint = Hint,
                ValueType = ValueType.Name,
                ConstraintType = ConstraintType,
                Name = Name,
                Description = Description,
                IsManadatory = IsMandatory,
                AllowedValues = AllowedValues?.Select(entry => entry.GetDtoObject()).ToList(),
                DefaultValue = DefaultValue
            };
            return result;
        }
        #endregion //ICapabilityPropertyDescriptor
    }
}
