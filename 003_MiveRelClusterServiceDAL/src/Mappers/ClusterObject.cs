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

        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            return new DtoBase {
                Uid = entityObject.Object.Guid,
            };
        }

        #endregion
    }
}
