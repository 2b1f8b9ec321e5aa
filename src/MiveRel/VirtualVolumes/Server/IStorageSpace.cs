using System;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// The storage pool of the storage node
	/// </summary>
	public interface IStorageSpace
	{
		String Name { get; }

		String Path { get; }

		/// <summary>
		/// Sizes are whole megabytes.
		/// </summary>
		int SizeMB { get; }

		int AvailSpaceMB { get; }
	}
}
