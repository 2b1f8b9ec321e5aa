/*
 * Generic base for the WMI classes that wraps one DTO, sets the instance key from its Uid and
 * calls Publish(false).
 */
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Plugins.WMI
{
    public abstract class WMI_MIVEREL_GenericObject<T> : MIVEREL_BaseWmiObject where T : DtoBase
    {
        protected T entityData;

        public WMI_MIVEREL_GenericObject(T dataObject) : base(dataObject)
        {
            if (dataObject != null)
            {
                // Casts the base's stored copy back to T so that derived probes get typed access.
                this.entityData = (T)this.baseEntityData;
                this.InstanceID = this.entityData.Uid;
                this.Publish(false);
            }
            
        }

        public WMI_MIVEREL_GenericObject() : base()
        {
            // Without a DTO the key is the fixed "{tmp}" and entityData stays null.
            this.InstanceID = "{tmp}";
            this.Publish(false);
        }
    }
}
