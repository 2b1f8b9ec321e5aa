/*
 * Fixed text values for a successful and a failed result.
 */
namespace MiveRel.ClusterService.Plugins.WMI
{
    public static class ProviderGlobals
    {
        public const string ResultSuccess = "Success";
        public const string ResultFailed = "Failed";
    }
}
