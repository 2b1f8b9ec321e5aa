// Stand-in for System.Management.Instrumentation.InstrumentationManager (not served on Mono) and for
// the WMI repository behind it. Installed WMI classes are kept, one class name a line, in the file
// WmiSchema.txt beside the program, so that an install survives the process. Published instances are
// kept in memory by WMI class name; a caller lists them with their key and probe values and invokes the
// static tasks of a class, as a WMI client would.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace System.Management.Instrumentation
{
    public static class InstrumentationManager
    {
        private static readonly object Sync = new object();

        private static readonly Dictionary<string, List<object>> Published = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The file that holds the installed WMI class names.
        /// </summary>
        public static string SchemaFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WmiSchema.txt"); }
        }

        /// <summary>
        /// Installs the WMI classes ([ManagementEntity] types) of the assembly.
        /// </summary>
        public static void RegisterAssembly(Assembly assemblyToRegister)
        {
            lock (Sync)
            {
                HashSet<string> schema = ReadSchema();
                schema.UnionWith(EntityTypes(assemblyToRegister).Select(ClassName));
                File.WriteAllLines(SchemaFile, schema.OrderBy(name => name, StringComparer.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Removes the WMI classes of the assembly.
        /// </summary>
        public static void UnregisterAssembly(Assembly assemblyToUnregister)
        {
            lock (Sync)
            {
                HashSet<string> schema = ReadSchema();
                schema.ExceptWith(EntityTypes(assemblyToUnregister).Select(ClassName));
                File.WriteAllLines(SchemaFile, schema.OrderBy(name => name, StringComparer.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Makes the instance visible to WMI callers. Throws WmiProviderInstallationException when its
        /// WMI class is not installed.
        /// </summary>
        public static void Publish(object value)
        {
            string className = ClassName(value.GetType());
            lock (Sync)
            {
                if (!ReadSchema().Contains(className))
                {
                    throw new WmiProviderInstallationException(string.Format("The WMI class {0} is not installed.", className));
                }
                List<object> instances;
                if (!Published.TryGetValue(className, out instances))
                {
                    instances = new List<object>();
                    Published.Add(className, instances);
                }
                if (!instances.Contains(value))
                {
                    instances.Add(value);
                }
            }
        }

        /// <summary>
        /// Withdraws the instance from WMI callers.
        /// </summary>
        public static void Revoke(object value)
        {
            string className = ClassName(value.GetType());
            lock (Sync)
            {
                List<object> instances;
                if (Published.TryGetValue(className, out instances))
                {
                    instances.Remove(value);
                }
            }
        }

        /// <summary>
        /// The published instances of a WMI class, each as its key and probe values by property name,
        /// read now.
        /// </summary>
        public static List<Dictionary<string, object>> GetInstances(string className)
        {
            List<object> instances;
            lock (Sync)
            {
                CheckInstalled(className);
                List<object> published;
                instances = Published.TryGetValue(className, out published) ? published.ToList() : new List<object>();
            }
            return instances.Select(instance => instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(property => property.IsDefined(typeof(ManagementKeyAttribute), true) || property.IsDefined(typeof(ManagementProbeAttribute), true))
                    .ToDictionary(property => property.Name, property => Unwrap(() => property.GetValue(instance, null)), StringComparer.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// Invokes a static [ManagementTask] of a WMI class whose provider has published an instance.
        /// The in parameters are matched by their WMI names; the result holds "ReturnValue" and the out
        /// parameters.
        /// </summary>
        public static Dictionary<string, object> InvokeMethod(string className, string methodName, IDictionary<string, object> inParameters)
        {
            Type type;
            lock (Sync)
            {
                CheckInstalled(className);
                List<object> instances;
                if (!Published.TryGetValue(className, out instances) || instances.Count == 0)
                {
                    throw new ManagementException(string.Format("Provider load failure: no provider of {0} is running.", className));
                }
                type = instances[0].GetType();
            }
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(candidate =>
                {
                    ManagementTaskAttribute task = candidate.GetCustomAttribute<ManagementTaskAttribute>();
                    return task != null && string.Equals(task.Name ?? candidate.Name, methodName, StringComparison.OrdinalIgnoreCase);
                });
            if (method == null)
            {
                throw new ManagementException(string.Format("Invalid method {0}.{1}.", className, methodName));
            }
            Dictionary<string, object> given = new Dictionary<string, object>(inParameters ?? new Dictionary<string, object>(), StringComparer.OrdinalIgnoreCase);
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
                object value;
                if (!parameters[i].IsOut && given.TryGetValue(ParameterName(parameters[i]), out value) && value != null)
                {
                    arguments[i] = parameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameterType, CultureInfo.InvariantCulture);
                }
                else if (parameterType.IsValueType)
                {
                    arguments[i] = Activator.CreateInstance(parameterType);
                }
            }
            Dictionary<string, object> outParameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            outParameters["ReturnValue"] = Unwrap(() => method.Invoke(null, arguments));
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].ParameterType.IsByRef)
                {
                    outParameters[ParameterName(parameters[i])] = arguments[i];
                }
            }
            return outParameters;
        }

        private static void CheckInstalled(string className)
        {
            if (!ReadSchema().Contains(className))
            {
                throw new ManagementException(string.Format("Invalid class {0}.", className));
            }
        }

        private static HashSet<string> ReadSchema()
        {
            HashSet<string> schema = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(SchemaFile))
            {
                schema.UnionWith(File.ReadAllLines(SchemaFile).Where(line => line.Length > 0));
            }
            return schema;
        }

        private static IEnumerable<Type> EntityTypes(Assembly assembly)
        {
            return assembly.GetTypes().Where(type => type.IsDefined(typeof(ManagementEntityAttribute), false));
        }

        private static string ClassName(Type type)
        {
            ManagementEntityAttribute entity = type.GetCustomAttribute<ManagementEntityAttribute>(false);
            if (entity == null)
            {
                throw new ArgumentException(string.Format("{0} is not a WMI class: it has no [ManagementEntity].", type.FullName));
            }
            return entity.Name ?? type.Name;
        }

        private static string ParameterName(ParameterInfo parameter)
        {
            ManagementNameAttribute name = parameter.GetCustomAttribute<ManagementNameAttribute>();
            return name != null ? name.Name : parameter.Name;
        }

        private static object Unwrap(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
