/*
 * Typed list of Datastore objects exposed as IDatastores, built either empty or from another
 * sequence of datastores.
 */
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes
{
    using MiveRel.VirtualVolumes.Common;
    using MiveRel.VirtualVolumes.Common.Uid;

    internal class Datastores : List<Datastore>, IDatastores
    {
        public Datastores()
        {
        }

        public Datastores(IEnumerable<Datastore> datastores) : base (datastores)
        {
        }


        public void LoadState()
        {
            
        }
    }
}
