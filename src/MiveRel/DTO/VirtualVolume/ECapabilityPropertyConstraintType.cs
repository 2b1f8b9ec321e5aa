/*
 * Constraint kinds for capability properties; Undefined and DiscreteSet are aliases of None and
 * DiscretSet.
 */
namespace MiveRel.DTO.VirtualVolume
{
    public enum ECapabilityPropertyConstraintType
    {
        None,
        Undefined = None,
        DiscretSet,
        DiscreteSet = DiscretSet,
        Range,
        Set
    }
}
