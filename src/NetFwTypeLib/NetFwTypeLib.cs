/*
 * Managed declarations of the Windows Firewall COM interfaces, through which the program reads and
 * changes firewall state with ordinary .NET calls that the runtime forwards to COM objects. There
 * are two entry paths. An INetFwMgr object yields the local policy, then its current profile,
 * whose flag turns the firewall on or off and whose port collection opens or closes single ports.
 * An INetFwPolicy2 object yields the rule collection, where INetFwRule objects are added, or
 * removed by name. The interfaces hold no state and create nothing, so a caller must get each root
 * object through COM activation and cast it, and every member call then goes to that live COM
 * object.
 */
namespace NetFwTypeLib {
    using System.Runtime.InteropServices;
    using System.Collections;
    
    
    /// <summary>
    /// ComImport marks the interface as defined in COM, so the runtime supplies the implementation.
    /// TypeIdentifier with the Guid below makes it type-equivalent to any other declaration
    /// carrying the same Guid, so objects can pass between assemblies that each declare their own
    /// copy.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    public interface INetFwProfile {
        
        /// <summary>
        /// Each DispId names the member to the COM side, so changing a number would bind the
        /// property to a different COM member. Keep these values and the declared member order as
        /// they are.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        bool FirewallEnabled {
            // InternalCall means there is no managed body: the runtime routes the call to the COM
            // object, and a failing result from COM comes back as an exception.
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // In marks the value as flowing into COM only, with nothing copied back to the caller.
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// There is no setter, so ports are changed through the returned collection's own Add and
        /// Remove rather than by replacing the collection. The collection arrives as a COM
        /// interface pointer wrapped as INetFwOpenPorts.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        INetFwOpenPorts GloballyOpenPorts {
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
    
    /// <summary>
    /// Middle step of the INetFwMgr path: LocalPolicy returns this interface, and its single
    /// property leads on to the profile.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    public interface INetFwPolicy {
        
        /// <summary>
        /// Each read is a separate COM call, so keep the result in a local when several settings on
        /// the same profile are read or changed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        INetFwProfile CurrentProfile {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
    
    /// <summary>
    /// A single rule: an instance obtained from COM activation is filled in through these setters
    /// and then handed to INetFwRules.Add.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    public interface INetFwRule {
        
        /// <summary>
        /// Name is marshaled as a BSTR in both directions, and it is also the key that
        /// INetFwRules.Remove takes, so a later removal must pass exactly the value set here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Free text stored with the rule, carried as a BSTR like the other string members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string Description {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Protocol is a plain int here, unlike INetFwOpenPort.Protocol, so enum values need a
        /// cast: (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP passes 6.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int Protocol {
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LocalPorts is text rather than a number, so a port must be turned into a string before
        /// it is set; for example, port 8080 is passed as "8080".
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        string LocalPorts {
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Direction is typed with the enum below, so unlike Protocol no cast is needed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        NET_FW_RULE_DIRECTION_ Direction {
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Also carried as a BSTR string; which texts are accepted is decided by the COM object,
        /// not by this declaration.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        string InterfaceTypes {
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Enabled is separate from Add and Remove on the collection, so a rule's state can be
        /// switched without removing the rule.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        bool Enabled {
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Action takes NET_FW_ACTION_, where BLOCK is 0, so an enum variable left at its default
        /// already holds BLOCK.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        NET_FW_ACTION_ Action {
            [System.Runtime.InteropServices.DispIdAttribute(18)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(18)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
    
    /// <summary>
    /// Deriving from IEnumerable lets foreach walk the rules; the enumerator itself is declared
    /// below.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    public interface INetFwRules : System.Collections.IEnumerable {
        
        /// <summary>
        /// Add passes the rule across as a COM interface pointer; an error reported by the COM side
        /// surfaces as an exception from this call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] INetFwRule rule);
        
        /// <summary>
        /// Remove identifies the rule only by its Name string, the same value set through
        /// INetFwRule.Name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Remove([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name);
        
        /// <summary>
        /// DispId -4 is the standard COM id for a collection's enumerator. The custom marshaler
        /// wraps the COM enumerator as a .NET IEnumerator, and new hides IEnumerable.GetEnumerator
        /// so that foreach uses this version. Items come back typed as object and need a cast to
        /// INetFwRule.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// For enums, TypeIdentifier takes a scope and a name, and any enum declared with the same pair
    /// is treated as the same type.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_ {
        
        /// <summary>
        /// BLOCK is 0, the default value of this enum type.
        /// </summary>
        NET_FW_ACTION_BLOCK = 0,

        NET_FW_ACTION_ALLOW = 1,

        /// <summary>
        /// MAX is 2, one past ALLOW and equal to the count of the two actions, so it can bound a
        /// range check such as value &lt; NET_FW_ACTION_MAX.
        /// </summary>
        NET_FW_ACTION_MAX = 2,
    }
    
    /// <summary>
    /// Used directly by INetFwOpenPort.Protocol and, after a cast to int, by INetFwRule.Protocol.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_PROTOCOL_")]
    public enum NET_FW_IP_PROTOCOL_ {
        
        /// <summary>
        /// 6 and 17 are the IANA protocol numbers for TCP and UDP, so these values pass through as
        /// the real protocol numbers.
        /// </summary>
        NET_FW_IP_PROTOCOL_TCP = 6,

        NET_FW_IP_PROTOCOL_UDP = 17,

        /// <summary>
        /// ANY is 256, just above the 0–255 range of IP protocol numbers, so it cannot clash with a
        /// real protocol.
        /// </summary>
        NET_FW_IP_PROTOCOL_ANY = 256,
    }
    
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_ {
        
        /// <summary>
        /// The values start at 1, so default(NET_FW_RULE_DIRECTION_) is 0 and matches no named
        /// direction.
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,

        NET_FW_RULE_DIR_OUT = 2,

        /// <summary>
        /// MAX is 3, one past OUT, and can serve as the upper bound in a range check.
        /// </summary>
        NET_FW_RULE_DIR_MAX = 3,
    }
    
    /// <summary>
    /// One port opening in a profile's collection; an instance is filled in through these setters
    /// and passed to INetFwOpenPorts.Add.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7")]
    public interface INetFwOpenPort {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Typed with the enum, so no cast is needed here; together with Port it forms the pair
        /// that INetFwOpenPorts.Remove takes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        NET_FW_IP_PROTOCOL_ Protocol {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Port is a plain int, unlike the string LocalPorts on INetFwRule.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        int Port {
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
    
    /// <summary>
    /// The collection returned by INetFwProfile.GloballyOpenPorts; like INetFwRules, it enumerates
    /// through a custom-marshaled GetEnumerator.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("C0E9D7FA-E07E-430A-B19A-090CE82D92E2")]
    public interface INetFwOpenPorts : System.Collections.IEnumerable {
        
        /// <summary>
        /// Add passes the port object as a COM interface pointer, so its Name, Protocol and Port
        /// travel with it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] INetFwOpenPort Port);
        
        /// <summary>
        /// Remove takes a number and a protocol together, so a TCP entry and a UDP entry on the
        /// same port number are addressed separately; for example, Remove(80,
        /// NET_FW_IP_PROTOCOL_TCP) names only the TCP entry.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Remove([System.Runtime.InteropServices.InAttribute()] int portNumber, [System.Runtime.InteropServices.InAttribute()] NET_FW_IP_PROTOCOL_ ipProtocol);
        
        /// <summary>
        /// Same enumerator pattern as INetFwRules, using DispId -4 and the same marshaler; items
        /// need a cast to INetFwOpenPort.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// Root of the profile path; a caller must get the object through COM activation before reading
    /// LocalPolicy.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr {
        
        /// <summary>
        /// The only member, leading to INetFwPolicy; each read is a fresh COM call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        INetFwPolicy LocalPolicy {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
    
    /// <summary>
    /// Second root, separate from INetFwMgr: its rules are reached without going through a policy
    /// or profile.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("98325047-C671-4174-8D81-DEFCD3F03186")]
    public interface INetFwPolicy2 {
        
        /// <summary>
        /// Rules returns the collection as a COM interface pointer, so Add and Remove on it act on
        /// the COM object, not on a managed list.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        INetFwRules Rules {
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
}
