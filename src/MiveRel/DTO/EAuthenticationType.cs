/*
 * Lists authentication kinds, each stored as an integer enum value.
 */
namespace MiveRel.DTO
{
    public enum EAuthenticationType
    {
        None = 0,
        Chap = 1,
        MutualChap = 2,
        Basic = 3,
        /// <summary>
        /// Alias that shares value 1 with Chap, so the two compare equal.
        /// </summary>
        OneWayChap = Chap,
        BuiltInVmwareChap = 4
    }
}
