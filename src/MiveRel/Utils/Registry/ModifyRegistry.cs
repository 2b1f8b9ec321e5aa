using Microsoft.Win32;

namespace MiveRel.Utils.Registry
{
    /// <summary>
    /// Reads and writes the string settings of the service under
    /// HKEY_LOCAL_MACHINE\SOFTWARE\MiveRel\ClusterService.
    /// </summary>
    public class ModifyRegistry
    {
        private const string SubKey = @"SOFTWARE\MiveRel\ClusterService";

        /// <summary>
        /// Returns null when the key or the value does not exist.
        /// </summary>
        public string Read(string keyName)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SubKey))
            {
                return key == null ? null : key.GetValue(keyName) as string;
            }
        }

        /// <summary>
        /// Creates the key when it is missing.
        /// </summary>
        public void Write(string keyName, string value)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(SubKey))
            {
                key.SetValue(keyName, value);
            }
        }
    }
}
