/*
 * Parameter pairs an untyped name with an untyped value and compares them loosely. Names match
 * case-insensitively by their text. Values match case-insensitively when both are strings,
 * otherwise by their ToString text. Parameters is a plain list of them that converts, in order, to
 * DTO name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO;
using MiveRel.VirtualVolumes.Utils;

namespace MiveRel.VirtualVolumes.Common.Parameters
{
	public class Parameter : IEquatable<Parameter>, IEquatable<object>
	{
		private object _name;
		private object _value;

		public Parameter(object name, object value = null)
		{
			_name = name;
			_value = value;
		}

		public object Name
		{
			get { return _name; }
		}

		public virtual object Value
		{
			set { _value = value; }
			get { return _value; }
		}

		public bool Equals(Parameter otherParam)
		{
			if (!Name.ToString().Equals(otherParam.Name.ToString(), StringComparison.OrdinalIgnoreCase))
				return false;

			var strValue = Value as string;
			var otherStrValue = otherParam.Value as string;
			// Example: "ABC" and "abc" match here. An int 5 and the string "5" are not both
			// strings, so they fall through to the text comparison below and count as equal.
			if (strValue != null && otherStrValue != null)
			{
				return strValue.Equals(otherStrValue, StringComparison.OrdinalIgnoreCase);
			}

			// A null value equals only another null value.
			return string.Equals(Value?.ToString(), otherParam.Value?.ToString());
		}

		public override bool Equals(object obj)
		{
			// The exact runtime type must match, so a derived Parameter never equals a base one,
			// even with the same name and value.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			return Equals((Parameter)obj);
		}

		public virtual DtoParameter GetDtoObject()
		{
			// Name and value are flattened to strings; a null Value stays null.
			return new DtoParameter() { Name = Name.ToString(), Value = Value?.ToString() };
		}
	}

	public class Parameters : List<Parameter>
	{
		public Parameters()
		{
		}
		public Parameters (IEnumerable<Parameter> items)
			: base(items)
		{
		}
		public List<DtoParameter> GetDtoParameters()
		{
			return this.Select((param) =>
				{
					return param.GetDtoObject();
				}).ToList();

		}

		/// <summary>
		/// Appends without looking for an existing parameter of the same name, so duplicates are
		/// kept.
		/// </summary>
		public void AddParameter(string paramName, string paramValue)
		{
			this.Add(new Parameter(paramName, paramValue));
		}
	}
}
