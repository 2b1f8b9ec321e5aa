// Stand-in for the Windows Firewall COM classes HNetCfg.FwMgr, HNetCfg.FwPolicy2 and HNetCfg.FWRule: the
// members FirewallControl calls, through 005's NetFwTypeLib interfaces. The firewall is kept in this
// process: it is enabled and holds the rules added to it. ComActivation finds the class of a ProgID or CLSID,
// as the COM registry would.
using System;
using System.Collections;
using System.Collections.Generic;
using NetFwTypeLib;

namespace HNetCfg
{
    public static class ComActivation
    {
        private static readonly Guid FwMgrClsid = new Guid("304CE942-6E39-40D8-943A-B913C40C9CD4");

        public static Type GetTypeFromProgID(string progID)
        {
            switch (progID)
            {
                case "HNetCfg.FwMgr": return typeof(FwMgr);
                case "HNetCfg.FwPolicy2": return typeof(FwPolicy2);
                case "HNetCfg.FWRule": return typeof(FWRule);
                default: throw new ArgumentException("Class not registered: " + progID);
            }
        }

        public static Type GetTypeFromCLSID(Guid clsid)
        {
            if (clsid == FwMgrClsid)
            {
                return typeof(FwMgr);
            }
            throw new ArgumentException("Class not registered: " + clsid);
        }
    }

    /// <summary>
    /// The firewall of this machine: its state and its rules.
    /// </summary>
    internal static class Firewall
    {
        public static bool Enabled = true;
        public static readonly List<INetFwRule> Rules = new List<INetFwRule>();
    }

    public class FwMgr : INetFwMgr
    {
        public INetFwPolicy LocalPolicy
        {
            get { return new Policy(); }
        }

        private class Policy : INetFwPolicy
        {
            public INetFwProfile CurrentProfile
            {
                get { return new Profile(); }
            }
        }

        private class Profile : INetFwProfile
        {
            public bool FirewallEnabled
            {
                get { return Firewall.Enabled; }
                set { Firewall.Enabled = value; }
            }

            public INetFwOpenPorts GloballyOpenPorts
            {
                get { throw new NotSupportedException(); }
            }
        }
    }

    public class FwPolicy2 : INetFwPolicy2
    {
        public INetFwRules Rules
        {
            get { return new RuleCollection(); }
        }

        private class RuleCollection : INetFwRules
        {
            public void Add(INetFwRule rule)
            {
                lock (Firewall.Rules)
                {
                    Firewall.Rules.Add(rule);
                }
            }

            /// <summary>
            /// Removes the first rule of that name.
            /// </summary>
            public void Remove(string name)
            {
                lock (Firewall.Rules)
                {
                    int index = Firewall.Rules.FindIndex(r => r.Name == name);
                    if (index >= 0)
                    {
                        Firewall.Rules.RemoveAt(index);
                    }
                }
            }

            public IEnumerator GetEnumerator()
            {
                lock (Firewall.Rules)
                {
                    return Firewall.Rules.ToArray().GetEnumerator();
                }
            }
        }
    }

    public class FWRule : INetFwRule
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Protocol { get; set; }
        public string LocalPorts { get; set; }
        public NET_FW_RULE_DIRECTION_ Direction { get; set; }
        public string InterfaceTypes { get; set; }
        public bool Enabled { get; set; }
        public NET_FW_ACTION_ Action { get; set; }
    }
}
