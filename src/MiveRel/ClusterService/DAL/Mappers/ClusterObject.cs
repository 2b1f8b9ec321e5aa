using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;

namespace MiveRel.ClusterService.DAL.Mappers {
    /// <summary>
    /// Generic mapper used when only the object's Uid is needed, whatever its type.
    /// </summary>
    public class ClusterObject : DalMapper<DtoBase, sw_revisions_base> {
        #region Mapper Interface (static methods)

        /// <summary>
        /// Returns an empty node revision whatever is passed in.
        /// </summary>
        public override sw_revisions_base MapToEntityObject(DtoBase dataObject) {
            return new sw_nodes_revisions();
        }

        /// <summary>
        /// Returns an object of the stored object's own type with only its Uid set, so callers can
        /// learn the type from it.
        /// </summary>
        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            DtoBase dataObject = (DtoBase) System.Activator.CreateInstance(ClusterDAL.ParseObjectTypeReverse(entityObject.Object.ObjectType) ?? typeof(DtoBase));
            dataObject.Uid = entityObject.Object.Guid;
            return dataObject;
        }

        #endregion
    }
}
