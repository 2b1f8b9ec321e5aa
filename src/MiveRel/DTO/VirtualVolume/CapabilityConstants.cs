namespace MiveRel.DTO.VirtualVolume
{
    /// <summary>
    /// Names of capability properties and their enumerated values.
    /// </summary>
    public static class CapabilityConstants
    {
        public enum ECapabilityProperty
        {
            spaceEfficiency,
            snapshotsSupported
        }

        public enum ESpaceEfficiency
        {
            Thick,
            ThinProvisioning,
            ThinProvisioned
        }
    }
}
