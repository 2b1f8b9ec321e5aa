/*
 * Runs FirewallControl once: reads firewall state, adds the provider port rule, checks it by name,
 * then removes it.
 */
using MiveRel.ClusterService.Plugins.VASA;

namespace MiveRel.ClusterService.Plugins.VASA
{
    class Program
    {
        static void Main(string[] args)
        {
            FirewallControl fc = new FirewallControl();

            bool firewallEnabled = FirewallControl.IsFirewallEnabled();

            fc.OpenVasaPort();

            bool isRuleExists = fc.IsRuleExists("VASA Provider");

            fc.CloseVasaPort();
        }
    }
}
