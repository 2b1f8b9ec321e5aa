/*
 * Keeps cluster objects in a revisioned database and keeps an in-memory cache of each object's
 * latest state, both reached through one shared instance. The first access to Instance opens the
 * database context, seeds predefined capability profiles into an empty database, then builds the
 * cache from the last revision of every object. Database work goes through a reference-counted
 * shared context taken with OpenDALContext and released by a matching CloseDALContext, usually
 * from a ScopeGuard so that a thrown exception still closes it. SaveState writes all objects and
 * revisions to XML, and LoadState recreates the database from such a dump and rebuilds the cache.
 * The lock _syncObj guards instance creation, the shared context and the cache.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using ObjectGuardLib;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Common.ChangeTracker;
using MiveRel.ClusterService.DAL.Mappers;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils;
using System.Xml.Linq;

namespace MiveRel.ClusterService.DAL
{
	/// <summary>
	/// Entry point for the cluster data layer; the constructor is private, so the only instance
	/// comes from Instance.
	/// </summary>
	public class ClusterDAL : IClusterDAL
	{
		/// <summary>
		/// Element names shared by SaveState and LoadState; LoadState refuses a dump whose root,
		/// Objects or Revisions element is named otherwise.
		/// </summary>
		private static readonly String XmlNodeName_DalState = "DALState";
		private static readonly String XmlNodeName_Objects = "Objects";
		private static readonly String XmlNodeName_Object = "Object";
		private static readonly String XmlNodeName_Revisions = "Revisions";
		private static readonly String XmlNodeName_Guid = "Guid";
		private static readonly String XmlNodeName_ObjectType = "ObjectType";
		private static readonly String XmlNodeName_DtoDataRevision = "DtoDataRevision";

		/// <summary>
		/// Monitor locks are reentrant, so a thread still holding this from OpenDALContext can lock
		/// it again in the other methods.
		/// </summary>
		private static readonly Object _syncObj = new Object();
		private static ClusterDAL _instance = null;

		/// <summary>
		/// Keyed by object Guid (the DTO's Uid) and holds only objects whose last revision is not a
		/// Remove.
		/// </summary>
		private Dictionary<String, DtoBase> _objectsList = new Dictionary<String, DtoBase>();
		/// <summary>
		/// Number of opens not yet matched by a close; it is 0 whenever _DALContext is null.
		/// </summary>
		private int _DALContextReferenceCount;
		private DALContext _DALContext;

		private readonly ChangeTracker _changeTracker = new ChangeTracker();

		private readonly Mappers.ClusterObject _objects = new Mappers.ClusterObject();
		private readonly Mappers.Cluster _clusters = new Mappers.Cluster();
		private readonly Mappers.ClusterNode _nodes = new Mappers.ClusterNode();
		private readonly Mappers.ClusterStorageNode _storageNodes = new Mappers.ClusterStorageNode();
		private readonly Mappers.ClusterDatastore _datastore = new ClusterDatastore();
		private readonly Mappers.ClusterVolume _volumes = new ClusterVolume();
		private readonly Mappers.ClusterMetadata _metadata = new ClusterMetadata();
		private readonly Mappers.ClusterCapabilityProfile _capabilityProfiles = new ClusterCapabilityProfile();
		private readonly Mappers.ClusterStorageNodeProfile _storageNodeProfiles = new ClusterStorageNodeProfile();

		private readonly ClusterPersistStorage _persistStorage = new ClusterPersistStorage();

		private ClusterDAL()
		{
		}

		public static ClusterDAL Instance
		{
			get
			{
				if (_instance == null)
				{
					// The second null check inside the lock stops two threads that both saw null
					// from creating two instances.
					lock (_syncObj)
					{
						if (_instance == null)
						{
							_instance = new ClusterDAL();
							// Runs under the lock, so other threads entering this block wait until
							// the first cache build ends.
							_instance.Initialize();
						}
					}

				}
				return _instance;
			}
		}

		public ChangeTracker ChangeTracker { get { return _changeTracker; }}

		public Mappers.ClusterObject Objects { get { return _objects; } }
		public Mappers.Cluster Clusters { get { return _clusters; } }
		public Mappers.ClusterNode Nodes { get { return _nodes; } }
		public Mappers.ClusterStorageNode StorageNodes { get { return _storageNodes; } }
		public Mappers.ClusterDatastore Datastore { get { return _datastore; } }
		public Mappers.ClusterVolume Volumes { get { return _volumes; } }
		public Mappers.ClusterMetadata Metadata { get { return _metadata; } }
		public Mappers.ClusterCapabilityProfile CapabilityProfiles { get { return _capabilityProfiles; } }
		public Mappers.ClusterStorageNodeProfile StorageNodeProfiles { get { return _storageNodeProfiles; } }

		public ClusterPersistStorage PersistStorage { get { return _persistStorage; } }


		/// <summary>
		/// DropDatabase passes true when called from LoadState, so the dump's revisions are not
		/// mixed with seeded profiles.
		/// </summary>
		private void Initialize(bool dontInitDatabaseWithPredefinedData = false)
		{
			// try to init objects list
			DALContext dalCtx = OpenDALContext();
			using (ScopeGuard onExit = new ScopeGuard())
			{
				// The guard closes this context before InitObjectsList opens its own, including
				// when seeding throws.
				onExit.Add(ObjectGuardFactory<int>.Make(() =>
				{
					CloseDALContext();
					return 0;
				}));

				// Seeds only when there is not a single object row, so a restart over existing
				// data adds nothing.
				if (!dontInitDatabaseWithPredefinedData && !dalCtx.sw_objects.Any())
				{
					InitializeDatabase();
				}				
			}


			InitObjectsList();
		}

		public void InitializeDatabase()
		{
			// Notifications are off while the three predefined profiles are added, so seeding
			// raises no change events.
			ChangeTracker.DisableNotifications();
			CapabilityProfiles.Add(PredefinedObjects.VmWareThickProvisionProfile);
			CapabilityProfiles.Add(PredefinedObjects.SingleNodeThickProvisioned);
			CapabilityProfiles.Add(PredefinedObjects.TwoNodeSyncReplication);
			ChangeTracker.EnableNotifications();
		}

		/// <summary>
		/// Used by DropDatabase to find the file it deletes.
		/// </summary>
		public static string ConstructDatabaseFilename()
		{
			String baseDir = AppDomain.CurrentDomain.BaseDirectory;
			// The file the connection string names as |DataDirectory|DALContext.sdf: DataDirectory
			// is not set, so it stands for the base directory.
			return (Path.Combine(baseDir, "DALContext.sdf"));
		}

		/// <summary>
		/// Reference-counted sharing. The first open creates the context with count 1, and each
		/// later open returns the same context and adds 1. Every open needs exactly one matching
		/// CloseDALContext, or the context is disposed early or never. An open holds _syncObj until
		/// its matching close, so one thread at a time uses the shared context.
		/// </summary>
		public DALContext OpenDALContext()
		{
			Monitor.Enter(_syncObj);
			if (_DALContext == null)
			{
				_DALContextReferenceCount = 1;
				_DALContext = new DALContext();
			}else
			{
				++_DALContextReferenceCount;
			}

			return _DALContext;
		}

		public void CloseDALContext(bool forceClose = false)
		{
			lock (_syncObj)
			{
				// Disposes no matter how many holders this thread has. Any of them still holding the
				// returned context is left with a disposed object; other threads' holders are waited for.
				if (forceClose)
				{
					_DALContext?.Dispose();
					_DALContextReferenceCount = 0;
					_DALContext = null;
				}else
				{
					// Example: after two opens the count is 2; the first close makes it 1 and
					// keeps the context; the second finds 1, disposes it and sets it to null, so
					// the next open creates a new context.
					if (_DALContextReferenceCount < 2)
					{
						_DALContext?.Dispose();
						_DALContextReferenceCount = 0;
						_DALContext = null;
					}
					else
					{
						_DALContextReferenceCount--;
					}
				}
			}
			// Releases the hold taken by the matching OpenDALContext; a forced close matches none.
			if (!forceClose && Monitor.IsEntered(_syncObj))
				Monitor.Exit(_syncObj);
		}

		/// <summary>
		/// Replaces the database with a new empty one, then rebuilds the cache and notifies
		/// listeners of the reset. Any failure is rethrown as a plain Exception carrying only the
		/// message, so callers lose the original type.
		/// </summary>
		public void DropDatabase(bool dontInitDatabaseWithPredefinedData = false)
		{
			try
			{
				// The forced close disposes the shared context whatever its count before the file
				// it uses is deleted.
				CloseDALContext(true);
				File.Delete(ConstructDatabaseFilename());
				
				DalDbInitializer dbInitializer = new DalDbInitializer();
				// A separate context, not the shared one; on the new file the initializer finds no
				// sw_objects table and runs the schema script.
				using (DALContext dalCtx = new DALContext())
				{
					dbInitializer.InitializeDatabase(dalCtx);
				}

				ResetObjectsList();

				// Seeds predefined profiles unless the flag is true, then reloads the cache from
				// the new database.
				Initialize(dontInitDatabaseWithPredefinedData);
			
				ChangeTracker.OnObjectDatabaseReset();
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}

		private void ResetObjectsList()
		{
			_objectsList?.Clear();
		}

		/// <summary>
		/// Replaces the cache with the latest state of every stored object. For each object it
		/// takes the revision with the highest Id and maps it with the mapper for that object type.
		/// Example: revisions 3 Add, 7 Update give the object as of 7; adding 9 Remove leaves the
		/// object out.
		/// </summary>
		private void InitObjectsList()
		{
			_objectsList = new Dictionary<string, DtoBase>();
			lock (_syncObj)
			{ 
				DALContext dalCtx = OpenDALContext();
				using (ScopeGuard onExit = new ScopeGuard())
				{
					onExit.Add(ObjectGuardFactory<int>.Make(() =>
					{
						CloseDALContext();
						return 0;
					}));

					foreach (var dalObject in dalCtx.sw_objects)
					{
						sw_revisions_base lastRevision = dalObject.Revisions.OrderByDescending(entry => entry.Id).FirstOrDefault();
						if (lastRevision == null)
						{
							// An object row with no revisions has no state to map, so it is left
							// out.
							continue;
						}
						if (lastRevision.OperationType == sw_revisions_base.EOperationType.Remove)
						{
							continue;
						}

						switch (lastRevision.Object.ObjectType)
						{
							// Objects of Undefined type are left out of the cache.
							case sw_objects.EObjectType.Undefined:
								break;
							case sw_objects.EObjectType.SwCluster:
							_objectsList[lastRevision.Object.Guid] = Clusters.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterNode:
							_objectsList[lastRevision.Object.Guid] = Nodes.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterStorageNode:
							_objectsList[lastRevision.Object.Guid] = StorageNodes.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterDatastore:
							_objectsList[lastRevision.Object.Guid] = Datastore.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterVolume:
							_objectsList[lastRevision.Object.Guid] = Volumes.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterMetadata:
							_objectsList[lastRevision.Object.Guid] = Metadata.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterCapabilityProfile:
							_objectsList[lastRevision.Object.Guid] = CapabilityProfiles.MapToDataObject(lastRevision);
								break;
							case sw_objects.EObjectType.SwClusterStorageNodeProfile:
							_objectsList[lastRevision.Object.Guid] = StorageNodeProfiles.MapToDataObject(lastRevision);
								break;
							default:
								// An unlisted type value throws; the guard still closes the
								// context, and the cache keeps the objects mapped so far.
								throw new ArgumentOutOfRangeException();
						}

					}
				}
			}
		}

		/// <summary>
		/// Keeps the cache in step with a stored change: an added or updated object takes its
		/// entry, a removed one leaves it.
		/// </summary>
		public void UpdateObjectsList(DtoBase dataObject, bool removed)
		{
			lock (_syncObj)
			{
				// Removing a Uid that is not cached does nothing.
				if (removed)
					_objectsList.Remove(dataObject.Uid);
				else
					_objectsList[dataObject.Uid] = dataObject;
			}
		}

		public List<DtoBase>  GetClusterObjects()
		{
			lock (_syncObj)
			{
				// Returns a new list taken under the lock, so it does not change when the cache
				// does; the objects in it are the cached ones.
				return _objectsList.Values.ToList();
			}
		}

		/// <summary>
		/// Matches on the simple type name, not on type identity, so a type with the same name in
		/// another namespace maps the same way. Example: DtoDatastore gives SwClusterDatastore, and
		/// an unlisted type gives Undefined.
		/// </summary>
		public static sw_objects.EObjectType  ParseObjectType(Type objectType)
		{
			if (objectType.Name == typeof(SwClusterData).Name) { return sw_objects.EObjectType.SwCluster; }
			if (objectType.Name == typeof(SwClusterNodeData).Name) { return sw_objects.EObjectType.SwClusterNode; }
			if (objectType.Name == typeof(DtoStorageNode).Name) { return sw_objects.EObjectType.SwClusterStorageNode; }
			if (objectType.Name == typeof(DtoDatastore).Name) { return sw_objects.EObjectType.SwClusterDatastore; }
			if (objectType.Name == typeof(DtoVirtualVolume).Name) { return sw_objects.EObjectType.SwClusterVolume; }
			if (objectType.Name == typeof(DtoMetadata).Name) { return sw_objects.EObjectType.SwClusterMetadata; }
			if (objectType.Name == typeof(DtoCapabilityProfile).Name) { return sw_objects.EObjectType.SwClusterCapabilityProfile; }
			if (objectType.Name == typeof(DtoStorageNodeProfile).Name) { return sw_objects.EObjectType.SwClusterStorageNodeProfile; }

			return sw_objects.EObjectType.Undefined;
		}

		/// <summary>
		/// Inverse of ParseObjectType; Undefined or any unlisted value gives null.
		/// </summary>
		public static Type ParseObjectTypeReverse(sw_objects.EObjectType objectType)
		{
			if (objectType == sw_objects.EObjectType.SwCluster) { return (typeof(SwClusterData)); }
			if (objectType == sw_objects.EObjectType.SwClusterNode) { return (typeof(SwClusterNodeData)); }
			if (objectType == sw_objects.EObjectType.SwClusterStorageNode) { return (typeof(DtoStorageNode)); }
			if (objectType == sw_objects.EObjectType.SwClusterDatastore) { return (typeof(DtoDatastore)); }
			if (objectType == sw_objects.EObjectType.SwClusterVolume) { return (typeof(DtoVirtualVolume)); }
			if (objectType == sw_objects.EObjectType.SwClusterMetadata) { return (typeof(DtoMetadata)); }
			if (objectType == sw_objects.EObjectType.SwClusterCapabilityProfile) { return (typeof(DtoCapabilityProfile)); }
			if (objectType == sw_objects.EObjectType.SwClusterStorageNodeProfile) { return (typeof(DtoStorageNodeProfile)); }

			return null;
		}


		/// <summary>
		/// Writes root DALState with Objects, listing each object's Guid and type, and Revisions,
		/// listing each revision serialized as a DtoDataRevision with its Id, operation, object
		/// Guid and mapped data.
		/// </summary>
		public void SaveState(String filename)
		{
			// A call without a file is refused before the dump is built, as the WMI task refuses it.
			if (string.IsNullOrEmpty(filename))
				throw new ArgumentException("Name of the file with cluster state was not provided", "filename");

			DALContext dalCtx = OpenDALContext();
			using (ScopeGuard onExit = new ScopeGuard())
			{
				onExit.Add(ObjectGuardFactory<int>.Make(() =>
				{
					CloseDALContext();
					return 0;
				}));

				XDocument doc = new XDocument();

				XElement xmlState = new XElement(XmlNodeName_DalState);
				doc.Add(xmlState);

                XElement xmlObjects = new XElement(XmlNodeName_Objects);
				XElement xmlRevisions = new XElement(XmlNodeName_Revisions);

				xmlState.Add(xmlObjects);
				xmlState.Add(xmlRevisions);


				/// Objects
				foreach (var dalObject in dalCtx.sw_objects)
				{
					XElement xmlObject = new XElement(XmlNodeName_Object);

					xmlObject.Add(new XElement(XmlNodeName_Guid, dalObject.Guid));
					xmlObject.Add(new XElement(XmlNodeName_ObjectType, dalObject.ObjectType));

					xmlObjects.Add(xmlObject);
				}


				/// Revisions
				foreach (var dalRevision in dalCtx.sw_revisions_base)
				{
					DtoBase dataObject = null;

					// The checks are independent ifs, not else-ifs, so if a revision matched more
					// than one entity type the last match would win. A Remove revision has no data
					// of its own: it carries an object of its type with only the Uid set.
					if (dalRevision is sw_clusters_revisions)
					{
						dataObject = Clusters.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_nodes_revisions)
					{
						dataObject = Nodes.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_storage_node_revisions)
					{
						dataObject = StorageNodes.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_datastore_revisions)
					{
						dataObject = Datastore.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_volumes_revisions)
					{
						dataObject = Volumes.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_metadata_revisions)
					{
						dataObject = Metadata.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_capability_profiles_revisions)
					{
						dataObject = CapabilityProfiles.MapToDataObject(dalRevision);
					}
					if (dalRevision is sw_storage_node_profiles_revisions)
					{
						dataObject = StorageNodeProfiles.MapToDataObject(dalRevision);
					}
					// This check comes after the type checks, so for a Remove it replaces whatever
					// they produced.
					if (dalRevision.OperationType == sw_revisions_base.EOperationType.Remove)
					{
						dataObject = Objects.MapToDataObject(dalRevision);
					}

					// A revision that matched no type and is not a Remove maps to null and is left
					// out of the dump.
					if (dataObject != null)
					{
						XElement xmlRevision = ObjectSerializer<DtoDataRevision>.ToXElement(new DtoDataRevision
						{
							RevisionUid = dalRevision.Id,
							OperationType = dalRevision.OperationType,
							ObjectUid = dalRevision.Object.Guid,
							ObjectData = dataObject
						});

						xmlRevisions.Add(xmlRevision);
					}
				}
				 

				// Saved inside the guard, so the context is closed after the write even if it
				// throws.
				doc.Save(filename);
			}
		}

		public void  LoadState(String filename)
		{
			// The dump is read and checked, and its revisions parsed, before the database is
			// dropped, so a missing or malformed file leaves the stored data as it was.
			XDocument doc;
			// DTDs are refused and no resolver is set, so the reader fetches no external entities;
			// whitespace nodes are dropped.
			XmlReaderSettings readerSettings = new XmlReaderSettings
			{
				DtdProcessing = DtdProcessing.Prohibit,
				XmlResolver = null,
				IgnoreWhitespace = true
			};
			using (XmlReader reader = XmlReader.Create(filename, readerSettings))
			{
				doc = XDocument.Load(reader);
			}
			XElement xmlState = doc.Root;
			List<DtoDataRevision> revisions = new List<DtoDataRevision>();

			// With no root the revision list stays empty, and the database below is still dropped
			// and reloaded empty.
			if (xmlState != null)
			{
				// XName.ToString includes any namespace in braces, so a root with a namespace is
				// refused too.
				if (!xmlState.Name.ToString().Equals(XmlNodeName_DalState))
				{
				throw new ArgumentException("Bad file format of DAL State Dump", "filename");
				}

				XElement xmlObjects = xmlState.Element(XmlNodeName_Objects);
				XElement xmlRevisions = xmlState.Element(XmlNodeName_Revisions);

				// The Objects element must be there, but only the revisions are read back; the
				// object rows come from replaying them.
				if ((xmlObjects == null) || (xmlRevisions == null))
				{
					throw new ArgumentException("Bad file format of DAL State Dump", "filename");
				}

				/// Revisions
				foreach (XElement xmlRevision in xmlRevisions.Elements(XmlNodeName_DtoDataRevision))
				{
					revisions.Add(ObjectSerializer<DtoDataRevision>.FromXElement(xmlRevision));
				}
			}

			// True skips seeding, so after the drop the database holds only what the dump's
			// revisions add.
			DropDatabase(true);
			DALContext dalCtx = OpenDALContext();
			using (ScopeGuard onExit = new ScopeGuard())
			{
			onExit.Add(ObjectGuardFactory<int>.Make(() =>
			{
				CloseDALContext();
				return 0;
			}));

				// Revisions are replayed in the order they appear in the file.
				foreach (DtoDataRevision revision in revisions)
				{
					DataRevision.Add(revision);
				}
			}

			// Rebuilds the cache from the replayed database, then tells listeners that the whole
			// database changed.
			InitObjectsList();

			ChangeTracker.OnObjectDatabaseReset();
		}



		/// <summary>
		/// Returns the Guids from objectUids that belong to stored objects of T's type; Guids not
		/// stored or of another type are dropped. A T that ParseObjectType does not know gives
		/// Undefined, so only Undefined objects match.
		/// </summary>
		public List<String> FilterObjectUidsByType<T>(List<String> objectUids)
		{
			DALContext dalCtx = OpenDALContext();
			List<String> result = new List<string>();
			sw_objects.EObjectType objectType = ParseObjectType(typeof (T));
			using (ScopeGuard onExit = new ScopeGuard())
			{
			onExit.Add(ObjectGuardFactory<int>.Make(() =>
			{
				CloseDALContext();
				return 0;
			}));

				// The filter is part of the query, so matching happens in the database rather than
				// over loaded rows.
				result = dalCtx.sw_objects.Where(entry => objectUids.Contains(entry.Guid) && (entry.ObjectType == objectType)).Select(entry => entry.Guid).ToList();
			}

			return result;
		}
	}



    /// <summary>
    /// Entity Framework context for the object and revision tables; the parameterless constructor
    /// uses the name DALContext and registers DalDbInitializer, the other constructor registers
    /// nothing.
    /// </summary>
    public class DALContext : DbContext
    {
        public DALContext()
            : base("DALContext")
        {
			// Set the database intializer which is run once during application start
	        Database.SetInitializer(new DalDbInitializer());
        }

        public DALContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

		virtual public DbSet<sw_objects> sw_objects { get; set; }
		/// <summary>
		/// Queries on the base set return every derived revision type, which SaveState tells apart
		/// with its is checks.
		/// </summary>
		virtual public DbSet<sw_revisions_base> sw_revisions_base { get; set; } // this has to be base!!!

		/// <summary>
		/// Adds no model configuration of its own, so the model comes from the entity classes
		/// alone.
		/// </summary>
		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
		}
	}

	/// <summary>
	/// Overrides InitializeDatabase, so only the table check below runs, not the base class's
	/// create step.
	/// </summary>
	class DalDbInitializer : CreateDatabaseIfNotExists<DALContext>
	{
		/// <summary>
		/// The SQLite provider creates no tables, so the schema script (Schema.sql) is run on a
		/// database that has no sw_objects table.
		/// </summary>
		public override void InitializeDatabase(DALContext context)
		{
			// Counts tables named sw_objects in SQLite's catalog; 0 means the schema has not been
			// created.
			if (context.Database.SqlQuery<long>("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'sw_objects'").Single() == 0)
			{
				// The script is read from the assembly's embedded resource of that name and sent
				// as a single command.
				using (StreamReader schema = new StreamReader(typeof(DalDbInitializer).Assembly.GetManifestResourceStream("MiveRel.ClusterService.DAL.Schema.sql")))
				{
					context.Database.ExecuteSqlCommand(schema.ReadToEnd());
				}
			}
		}
	}
}
