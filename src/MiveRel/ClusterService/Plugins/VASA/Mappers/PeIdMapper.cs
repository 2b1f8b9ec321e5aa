/*
 * Converts between stored uids and protocol endpoint ids. An endpoint id is the uid with the
 * prefix below put in front and the whole string lower-cased, so "AbC" becomes "eui.abc" and maps
 * back to "abc".
 */
namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class PeIdMapper
    {
        private const string PeIdPrefix = "eui.";

        public static string UidToPeId(string uid)
        {
            return (PeIdPrefix + uid).ToLower();
        }

        public static string PeIdToUid(string peId)
        {
            if(!peId.Substring(0,PeIdPrefix.Length).Equals(PeIdPrefix))
            {
                VASAProviderPlugin.Instance.Logger.Warning(string.Format("Ignoring mapping of unknown peId format ('{0}').",peId));
                return peId.ToLower();
            }

            return peId.Substring(PeIdPrefix.Length).ToLower();
        }
    }

}
