// Stand-in for the WMI provider attributes of System.Management.Instrumentation (not served on Mono):
// they mark the published classes, their key, their read-only properties, their methods and the WMI
// names of method parameters, and InstrumentationManager reads them.
using System;

namespace System.Management.Instrumentation
{
    /// <summary>
    /// Marks a class as a WMI class; Name is its WMI class name (the C# name when not given).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class ManagementEntityAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Marks the property that identifies an instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ManagementKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a read-only property that WMI reads from the instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ManagementProbeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a method that WMI callers can invoke; Name is its WMI method name (the C# name when not
    /// given).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ManagementTaskAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Gives a method parameter its WMI name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ManagementNameAttribute : Attribute
    {
        public ManagementNameAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }
}
