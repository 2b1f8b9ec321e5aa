/*
 * Collects storage spaces as a list and turns them into DTO reference strings, one pool name per
 * space.
 */
using System.Collections.Generic;
using System.Linq;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// The collection of storage spaces
	/// </summary>
	internal class StorageSpaces : List<StorageSpace>, IStorageSpaces
	{
		#region Constructors

		public StorageSpaces(StorageSpaces copyStorageSpaces) : base(copyStorageSpaces)
		{
			
		}

		public StorageSpaces(int numAllocatedSpaces) : base(numAllocatedSpaces)
		{
			
		}

		public StorageSpaces(List<StorageSpace> spaces)
			: base(spaces)
		{
		}

		public StorageSpaces()
		{
		}

		#endregion

		#region Internal calls

		internal List<string> GetDtoRefObjects()
		{
			// Capacity is preset to the count; names come out in list order, so duplicate names
			// stay duplicated.
			var dtoObjects = new List<string>(this.Count);
			dtoObjects.AddRange(from storageSpace in this select storageSpace.GetDtoRefObject());
			return dtoObjects;
		}

		#endregion
	}
}
