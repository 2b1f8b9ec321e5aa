namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    /// <summary>
    /// Converts between cluster virtual volume uids (GUIDs) and vvol ids of the form "rfc4122."
    /// plus the uid, all lower case.
    /// </summary>
    public class VvolIdMapper
    {
        private const string VvolIdPrefix = "rfc4122.";

        public static string UidToVvolId(string uid)
        {
            // For example, "6F9619FF-8B86-D011-B42D-00C04FC964FF" gives
            // "rfc4122.6f9619ff-8b86-d011-b42d-00c04fc964ff".
            return (VvolIdPrefix + uid).ToLower();
        }

        public static string VvolIdToUid(string vvolId)
        {
            if (!vvolId.ToLower().StartsWith(VvolIdPrefix))
            {
                VASAProviderPlugin.Instance.Logger.Warning(string.Format("Ignoring mapping of unknown vvolId format ('{0}').", vvolId));
                // An id without the prefix is logged and returned lower-cased as it is.
                return vvolId.ToLower();
            }

            return vvolId.Substring(VvolIdPrefix.Length).ToLower();
        }
    }
}
