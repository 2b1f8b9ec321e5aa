/*
 * Wraps a storage pool object from the node's local storage, passing its name, path and sizes
 * straight through, and keeps a space type that is fixed at construction. ParseStorageSpaceType
 * maps type strings to the enum, and the pool name doubles as the DTO reference.
 */
using System;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// The storage pool representation inside local storage of the storage node
	/// </summary>
	public class StorageSpace : IStorageSpace
	{
		#region Storage Space types

		/// <summary>
		/// Undefined is 0 and the others follow implicitly, Sata 1 through Ram 4.
		/// </summary>
		public enum EStorageSpaceType
		{
			Undefined = 0,
			Sata,
			Sas,
			Ssd,
			Ram
		}

		#endregion

		#region Storage Space types as strings

		private const String StorageSpaceTypeSata = "Sata";
		private const String StorageSpaceTypeSas = "Sas";
		private const String StorageSpaceTypeSsd = "Ssd";
		private const String StorageSpaceTypeRam = "Ram";

		#endregion

		#region Private members

		/// <summary>
		/// Original storage node where the pool is created
		/// </summary>
		readonly IStorageNode _storageNode;

		/// <summary>
		/// MiveRelXLib storage pool object
		/// </summary>
		readonly MiveRelXLib.IStoragePool _storagePool;

		/// <summary>
		/// Storage space type
		/// </summary>
		EStorageSpaceType _storageSpaceType;

		#endregion

		#region Constructor

		public StorageSpace(MiveRelXLib.IStoragePool iStoragePool, IStorageNode storageNode)
		{
			_storageNode = storageNode;
			_storagePool = iStoragePool;
			// Nothing else in this class assigns the field, so StorageSpaceType reports Sata
			// whatever the pool is.
			_storageSpaceType = EStorageSpaceType.Sata;
		}

		#endregion

		#region IStorageSpace Members

		public String Name
		{
			get { return _storagePool.Name; }
		}

		public String Path
		{
			get { return _storagePool.Path; }
		}

		public int SizeMB
		{
			get { return _storagePool.SizeMB; }
		}

		public int AvailSpaceMB
		{
			get { return _storagePool.AvailSpaceMB; }
		}

		public EStorageSpaceType StorageSpaceType
		{
			get { return _storageSpaceType; }
		}
		#endregion

		#region Static and non-Public dependees

		/// <summary>
		/// Checks in the order Sata, Sas, Ssd, Ram, ignoring case: "SSD" gives Ssd, while an
		/// unmatched string such as "nvme" gives Undefined; a null type throws
		/// NullReferenceException.
		/// </summary>
		public static EStorageSpaceType ParseStorageSpaceType(string type)
		{
			if (type.Equals(StorageSpaceTypeSata, StringComparison.OrdinalIgnoreCase))
			{
				return EStorageSpaceType.Sata;
			}
			if (type.Equals(StorageSpaceTypeSas, StringComparison.OrdinalIgnoreCase))
			{
				return EStorageSpaceType.Sas;
			}
			if (type.Equals(StorageSpaceTypeSsd, StringComparison.OrdinalIgnoreCase))
			{
				return EStorageSpaceType.Ssd;
			}
			if (type.Equals(StorageSpaceTypeRam, StringComparison.OrdinalIgnoreCase))
			{
				return EStorageSpaceType.Ram;
			}
			return EStorageSpaceType.Undefined;
		}

		/// <summary>
		/// Gets the dto ref object.
		/// </summary>
		/// <returns></returns>
		internal string GetDtoRefObject()
		{
			// The pool name serves as the reference string that StorageSpaces.GetDtoRefObjects
			// collects.
			return Name;
		}
		#endregion
	}
}
