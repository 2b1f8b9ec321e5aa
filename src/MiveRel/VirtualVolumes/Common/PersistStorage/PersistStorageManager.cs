/*
 * Holds one process-wide IPersistStorage behind a singleton built by the static constructor.
 * Initialize sets the storage only while none is set, substituting a NullPersistStorage for null,
 * and later calls leave it unchanged. Reset clears it so the next Initialize takes effect again.
 * GetStorage returns null before Initialize or after Reset.
 */
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.VirtualVolumes.Utils;

namespace MiveRel.VirtualVolumes.Common.PersistStorage
{
    sealed class PersistStorageManager
    {
        private static readonly object _syncObj = null;
        private static PersistStorageManager _instance = null;

        #region Initialization

        private PersistStorageManager()
        {
        }

        static PersistStorageManager()
        {
            _syncObj = new object();
            _instance = null;

            _instance = new PersistStorageManager();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Performs one time initialization
        /// </summary>
		public static void Initialize(IPersistStorage persistStorage)
        {
            // The lock makes the check and the assignment one step, so two concurrent first calls
            // cannot both install a storage.
            lock(_syncObj)
            {
                if (_instance._persistStorage == null)
				{
					_instance._persistStorage = persistStorage ?? new NullPersistStorage();
				}
            }
        }

		#endregion

		#region Public properties

		public static PersistStorageManager Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Fields

        private IPersistStorage _persistStorage = null;

        #endregion

        #region Public methods

		public IPersistStorage GetStorage()
		{
	            return _persistStorage;
		}

		public void Reset()
		{
			_persistStorage = null;
		}
        #endregion
    }
}
