/*
 * Exercises ClusterDAL directly, without the web service, and records every event its change
 * tracker raises. Tests can then check which objects were added, updated or removed and how many
 * resets happened. The constructor drops the database before subscribing, and Dispose
 * unsubscribes, so only events raised by the test body are recorded. Objects are compared by their
 * serialized XML, which checks every serialized field without relying on the DTOs' own equality.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using MiveRel.ClusterService.Common.ChangeTracker;
using MiveRel.ClusterService.DAL;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The DAL's jobs through the real ClusterDAL on its database file next to the test assembly. Each
    /// test starts from a dropped (re-created and re-seeded) database; the "Database" collection keeps
    /// every test class that uses the DAL singleton from running at the same time as another.
    /// </summary>
    [Collection("Database")]
    public class DalTests : IDisposable
    {
        /// <summary>
        /// The process-wide singleton, shared with the service and with ClusterOperationsTests.
        /// </summary>
        private readonly ClusterDAL _dal = ClusterDAL.Instance;
        /// <summary>
        /// These lists hold the instances the tracker raised. The tests use Assert.Same on them, so
        /// the tracker must pass on the caller's own object.
        /// </summary>
        private readonly List<DtoBase> _added = new List<DtoBase>();
        private readonly List<DtoBase> _updated = new List<DtoBase>();
        private readonly List<DtoBase> _removed = new List<DtoBase>();
        /// <summary>
        /// Counts ObjectDatabaseReset events from the test body only.
        /// </summary>
        private int _resets;

        public DalTests()
        {
            // Dropping before subscribing keeps this drop's own reset out of _resets, which
            // DropDatabaseRecreatesAndReseeds expects to be exactly 1.
            _dal.DropDatabase();
            _dal.ChangeTracker.EntityAdded += OnEntityAdded;
            _dal.ChangeTracker.EntityUpdated += OnEntityUpdated;
            _dal.ChangeTracker.EntityRemoved += OnEntityRemoved;
            _dal.ChangeTracker.ObjectDatabaseReset += OnObjectDatabaseReset;
        }

        /// <summary>
        /// The tracker belongs to the singleton. Handlers left attached would keep this instance
        /// alive and fill its lists during later tests.
        /// </summary>
        public void Dispose()
        {
            _dal.ChangeTracker.EntityAdded -= OnEntityAdded;
            _dal.ChangeTracker.EntityUpdated -= OnEntityUpdated;
            _dal.ChangeTracker.EntityRemoved -= OnEntityRemoved;
            _dal.ChangeTracker.ObjectDatabaseReset -= OnObjectDatabaseReset;
        }

        /// <summary>
        /// Each handler casts the EventArgs to the args type of its own event.
        /// </summary>
        private void OnEntityAdded(object sender, EventArgs e) { _added.Add(((ObjectAddedEventArgs)e).AddedObject); }
        private void OnEntityUpdated(object sender, EventArgs e) { _updated.Add(((ObjectUpdatedEventArgs)e).UpdatedObject); }
        private void OnEntityRemoved(object sender, EventArgs e) { _removed.Add(((ObjectRemovedEventArgs)e).RemovedObject); }
        private void OnObjectDatabaseReset(object sender, EventArgs e) { _resets++; }

        /// <summary>
        /// Serializing through the DtoBase serializer makes objects of any type comparable as
        /// strings.
        /// </summary>
        private static string Xml(DtoBase dataObject)
        {
            return ObjectSerializer<DtoBase>.ToXElement(dataObject).ToString();
        }

        private static DtoDatastore NewDatastore()
        {
            // Size 1L << 40 is 1,099,511,627,776, which needs a long. The capability profile is
            // one of those the drop re-seeds.
            return new DtoDatastore { Uid = Guid.NewGuid().ToString(), Name = "datastore", Size = 1L << 40, CapabilityProfiles = new List<string> { PredefinedObjects.SingleNodeThickProvisioned.Uid }, StorageNodeProfiles = new List<string>() };
        }

        private static DtoVirtualVolume NewVolume(string datastoreUid)
        {
            // Size 1L << 30 is 1,073,741,824. The datastore uid is the only reference that decides
            // whether Add succeeds.
            return new DtoVirtualVolume { Uid = Guid.NewGuid().ToString(), Name = "volume", SerialId = "0001", Size = 1L << 30, DatastoreUid = datastoreUid, Devices = new List<string> { "device0" }, StorageNodeProfiles = new List<string>() };
        }

        /// <summary>
        /// The live objects of every type as the mappers read them.
        /// </summary>
        private List<string> Snapshot()
        {
            // Cast<DtoBase> on the first set lets Concat join the other mappers' results. The
            // fixed order of types lets two snapshots be compared element by element.
            return _dal.Clusters.SelectAll().Cast<DtoBase>().Concat(_dal.Nodes.SelectAll()).Concat(_dal.StorageNodes.SelectAll())
                .Concat(_dal.Datastore.SelectAll()).Concat(_dal.Volumes.SelectAll()).Concat(_dal.Metadata.SelectAll())
                .Concat(_dal.CapabilityProfiles.SelectAll()).Concat(_dal.StorageNodeProfiles.SelectAll()).Select(Xml).ToList();
        }

        [Fact]
        public void ObjectsAddedThroughTheMappersReadBackAndRaiseEvents()
        {
            SwClusterData cluster = new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "cluster", Login = "admin", Password = "secret", Description = "test cluster" };
            DtoStorageNode node = new DtoStorageNode { Uid = Guid.NewGuid().ToString(), Name = "node", IpAddress = "192.0.2.1", HostName = "node1", PortNumber = 3261, AuthData = new DtoAuthenticationData { Login = "user", Password = "pass" } };
            DtoDatastore datastore = NewDatastore();
            DtoVirtualVolume volume = NewVolume(datastore.Uid);

            _dal.Clusters.Add(cluster);
            _dal.StorageNodes.Add(node);
            _dal.Datastore.Add(datastore);
            _dal.Volumes.Add(volume);

            Assert.Equal(Xml(cluster), Xml(_dal.Clusters.GetData()));
            Assert.Equal(Xml(node), Xml(_dal.StorageNodes.SelectByUid(node.Uid)));
            Assert.Equal(Xml(datastore), Xml(_dal.Datastore.SelectByUid(datastore.Uid)));
            Assert.Equal(Xml(volume), Xml(_dal.Volumes.SelectByUid(volume.Uid)));
            // Events must arrive in the order of the Add calls, one per object.
            Assert.Equal(new DtoBase[] { cluster, node, datastore, volume }, _added);
            // A second cluster with a fresh uid is still refused, so at most one cluster can
            // exist.
            Assert.Throws<SwClusterServiceException_EntityAlreadyExists>(() => _dal.Clusters.Add(new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "second" }));
        }

        [Fact]
        public void SaveObjectAddsThenUpdatesAndLoadsBack()
        {
            DtoDatastore datastore = NewDatastore();

            _dal.PersistStorage.SaveObject(datastore);
            // Taken before the second save, which must raise the revision.
            long firstRevision = datastore.Revision;
            datastore.Size *= 2;
            _dal.PersistStorage.SaveObject(datastore);

            Assert.True(datastore.Revision > firstRevision);
            Assert.Equal(Xml(datastore), Xml(_dal.PersistStorage.LoadObject<DtoDatastore>(datastore.Uid)));
            Assert.Equal(Xml(datastore), Xml(Assert.Single(_dal.PersistStorage.LoadObjects<DtoDatastore>(uid => uid == datastore.Uid))));
            // The first SaveObject counts as an add and the second as an update, one event each.
            Assert.Same(datastore, Assert.Single(_added));
            Assert.Same(datastore, Assert.Single(_updated));
        }

        [Fact]
        public void LoadObjectReturnsTheStoredTypeForAnyUid()
        {
            SwClusterData cluster = new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "cluster" };
            DtoDatastore datastore = NewDatastore();
            _dal.Clusters.Add(cluster);
            _dal.Datastore.Add(datastore);

            // The untyped LoadObject must give XML equal to the original, so the stored type comes
            // back with it.
            Assert.Equal(Xml(cluster), Xml(_dal.PersistStorage.LoadObject(cluster.Uid)));
            Assert.Equal(Xml(datastore), Xml(_dal.PersistStorage.LoadObject(datastore.Uid)));
        }

        [Fact]
        public void RemoveHidesTheObject()
        {
            DtoDatastore datastore = NewDatastore();
            _dal.Datastore.Add(datastore);

            _dal.PersistStorage.RemoveObject(datastore.Uid);

            Assert.Null(_dal.Datastore.SelectByUid(datastore.Uid));
            Assert.Empty(_dal.Datastore.SelectAll());
            Assert.Equal(datastore.Uid, Assert.Single(_removed).Uid);
            // Once removed, the object can be neither updated nor removed again, and Count drops
            // to 0.
            Assert.Throws<SwClusterServiceException_EntityNotFound>(() => _dal.Datastore.Update(datastore));
            Assert.Throws<SwClusterServiceException_EntityNotFound>(() => _dal.Datastore.Remove(datastore.Uid));
            Assert.Equal(0, _dal.Datastore.Count);
        }

        [Fact]
        public void VolumeAndMetadataNeedTheObjectTheyReferTo()
        {
            SwClusterData cluster = new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "cluster" };
            DtoDatastore removedDatastore = NewDatastore();
            _dal.Clusters.Add(cluster);
            _dal.Datastore.Add(removedDatastore);
            _dal.Datastore.Remove(removedDatastore.Uid);

            // Three cases fail: a uid that exists nowhere, a uid of the cluster (a different type)
            // and a uid of a removed datastore.
            Assert.Throws<ArgumentException>(() => _dal.Volumes.Add(NewVolume(Guid.NewGuid().ToString())));
            Assert.Throws<ArgumentException>(() => _dal.Volumes.Add(NewVolume(cluster.Uid)));
            Assert.Throws<ArgumentException>(() => _dal.Volumes.Add(NewVolume(removedDatastore.Uid)));
            Assert.Throws<ArgumentException>(() => _dal.Metadata.Add(new DtoMetadata { Uid = Guid.NewGuid().ToString(), BindedObjectUid = removedDatastore.Uid, Name = "name", Value = "value" }));
            // The failed adds leave no partial rows behind.
            Assert.Empty(_dal.Volumes.SelectAll());
            Assert.Empty(_dal.Metadata.SelectAll());
        }

        [Fact]
        public void MetadataIsUpdatedLoadedAndQueriedByConstraints()
        {
            DtoDatastore datastore = NewDatastore();
            DtoVirtualVolume volume = NewVolume(datastore.Uid);
            DtoVirtualVolume otherVolume = NewVolume(datastore.Uid);
            _dal.Datastore.Add(datastore);
            _dal.Volumes.Add(volume);
            _dal.Volumes.Add(otherVolume);
            ClusterPersistStorage storage = _dal.PersistStorage;

            // Trace: volume gets color=red and size=big, and the other volume gets color=blue. The
            // third call sets color to green and size to null, which removes size.
            storage.UpdateMetadata(volume.Uid, new List<DtoParameter> { new DtoParameter { Name = "color", Value = "red" }, new DtoParameter { Name = "size", Value = "big" } });
            storage.UpdateMetadata(otherVolume.Uid, new List<DtoParameter> { new DtoParameter { Name = "color", Value = "blue" } });
            storage.UpdateMetadata(volume.Uid, new List<DtoParameter> { new DtoParameter { Name = "color", Value = "green" }, new DtoParameter { Name = "size", Value = null } });

            Assert.Equal(new[] { new DtoParameter { Name = "color", Value = "green" } }, storage.LoadMetadata(volume.Uid));
            // A constraint with a value matches only that exact value.
            Assert.Equal(new[] { volume.Uid }, storage.LoadObjectUidsByMetadataConstraints<DtoVirtualVolume>(new List<DtoParameter> { new DtoParameter { Name = "color", Value = "green" } }));
            // A constraint without a value matches any value of that name, so both volumes match.
            Assert.Equal(new[] { volume.Uid, otherVolume.Uid }.OrderBy(uid => uid), storage.LoadObjectUidsByMetadataConstraints<DtoVirtualVolume>(new List<DtoParameter> { new DtoParameter { Name = "color" } }).OrderBy(uid => uid));
            Assert.Empty(storage.LoadObjectUidsByMetadataConstraints<DtoVirtualVolume>(new List<DtoParameter> { new DtoParameter { Name = "color", Value = "red" } }));
            // Constraints combine as AND: after the update, no volume has both color and size.
            Assert.Empty(storage.LoadObjectUidsByMetadataConstraints<DtoVirtualVolume>(new List<DtoParameter> { new DtoParameter { Name = "color" }, new DtoParameter { Name = "size" } }));
            // The type argument limits the result to that type, and no datastore has metadata.
            Assert.Empty(storage.LoadObjectUidsByMetadataConstraints<DtoDatastore>(new List<DtoParameter> { new DtoParameter { Name = "color" } }));

            // A null list clears all of the object's metadata.
            storage.UpdateMetadata(volume.Uid, null);
            Assert.Empty(storage.LoadMetadata(volume.Uid));
        }

        [Fact]
        public void LoadStateIntoADroppedDatabaseGivesTheSavedObjects()
        {
            DtoDatastore datastore = NewDatastore();
            DtoDatastore removedDatastore = NewDatastore();
            DtoVirtualVolume volume = NewVolume(datastore.Uid);
            _dal.Clusters.Add(new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "cluster" });
            _dal.Datastore.Add(datastore);
            _dal.Datastore.Add(removedDatastore);
            _dal.Volumes.Add(volume);
            _dal.PersistStorage.UpdateMetadata(volume.Uid, new List<DtoParameter> { new DtoParameter { Name = "color", Value = "red" } });
            _dal.Datastore.Remove(removedDatastore.Uid);
            List<string> saved = Snapshot();
            string file = Path.GetTempFileName();

            // Loading the empty temp file throws XmlException and leaves the database as it was.
            Assert.Throws<XmlException>(() => _dal.LoadState(file));
            Assert.Equal(saved, Snapshot());
            // The null check names the parameter "filename".
            Assert.Equal("filename", Assert.Throws<ArgumentException>(() => _dal.SaveState(null)).ParamName);
            _dal.SaveState(file);
            _dal.DropDatabase();
            _dal.LoadState(file);

            XElement state = XDocument.Load(file).Root;
            File.Delete(file);
            Assert.Equal("DALState", state.Name.LocalName);
            // The 8 is the 3 seeded capability profiles, the cluster, both datastores, the volume
            // and its one metadata entry. So the removed datastore is written too, yet after
            // loading it stays hidden from Snapshot.
            Assert.Equal(8, state.Element("Objects").Elements("Object").Count());
            Assert.Equal(saved, Snapshot());
            // GetClusterObjects must return the same set as the mappers, in any order.
            Assert.Equal(saved.OrderBy(xml => xml), _dal.GetClusterObjects().Select(Xml).OrderBy(xml => xml));
        }

        [Fact]
        public void TwoThreadsQueryAtTheSameTime()
        {
            DtoDatastore datastore = NewDatastore();
            _dal.Datastore.Add(datastore);
            List<string> uids = new List<string> { datastore.Uid };
            // An assertion thrown on the other thread would not reach xUnit, so each thread stores
            // its failure here and the main thread asserts on it after Join.
            Exception failure = null;
            ThreadStart query = () =>
            {
                try { for (int i = 0; i < 100; i++) Assert.Equal(uids, _dal.FilterObjectUidsByType<DtoDatastore>(uids)); }
                catch (Exception e) { failure = e; }
            };
            Thread other = new Thread(query);

            other.Start();
            // The main thread runs the same 100 queries while the other thread runs, so the two
            // overlap.
            query();
            other.Join();
            Assert.Null(failure);
        }

        [Fact]
        public void DropDatabaseRecreatesAndReseeds()
        {
            _dal.Clusters.Add(new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "cluster" });
            _dal.Datastore.Add(NewDatastore());
            // Cleared so that only events from the drop itself would count.
            _added.Clear();

            _dal.DropDatabase();

            Assert.Equal(0, _dal.Clusters.Count);
            Assert.Empty(_dal.Datastore.SelectAll());
            // Re-seeding gives back the 3 predefined capability profiles, and they are the only
            // cluster objects.
            Assert.Equal(3, _dal.CapabilityProfiles.SelectAll().Count);
            Assert.Equal(3, _dal.GetClusterObjects().Count);
            // The revision counter restarts at 3, the same as the number of seeded objects.
            Assert.Equal(3, MiveRel.ClusterService.DAL.Mappers.MapperBase.GetCurrentRevisionId());
            // Seeding raises no EntityAdded events, and the drop raises exactly one reset.
            Assert.Empty(_added);
            Assert.Equal(1, _resets);
        }
    }
}
