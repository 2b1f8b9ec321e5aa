/*
 * Declares object storage keyed by uid strings: whole DtoBase objects are saved, updated, loaded
 * and removed, and per-uid DtoParameter metadata can be searched to return matching uids.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Common.PersistStorage
{
    /// <summary>
    /// Where the virtual volumes component keeps its objects and their metadata.
    /// </summary>
    public interface IPersistStorage
    {
        void SaveObject(DtoBase dtoObject);
        /// <summary>
        /// The ref parameter lets an implementation replace the caller's reference with a different
        /// object.
        /// </summary>
        void UpdateObject(ref DtoBase dtoObject);
        DtoBase LoadObject(string dtoUid);
        T LoadObject<T>(string dtoUid) where T : DtoBase;
        List<T> LoadObjects<T>(Expression<Func<string, bool>> filter) where T : DtoBase;
        List<T> LoadObjects<T>() where T : DtoBase;
        void RemoveObject(string dtoUid);
        void UpdateMetadata(string dtoUid, List<DtoParameter> metadata);
        List<DtoParameter> LoadMetadata(string dtoUid);
        List<string> LoadObjectUidsByMetadataConstraints<T>(List<DtoParameter> constraints) where T : DtoBase;
    }
}
