// Stand-in for the MiveRel.HttpConfig library (the HTTP Server API's SSL configuration, as "netsh http
// sslcert" uses it): the members HttpSecurityManager calls. Mono's HttpListener takes the certificate of a
// port from ~/.config/.mono/httplistener/<port>.cer (DER) and <port>.pvk (the private key, PVK format), so a
// binding of ip:port is kept there; <port>.addresses lists the addresses bound to that port. The certificate
// comes from the local machine store named in the binding, its private key from the machine key container
// named after its thumbprint (where Mono's certificate store keeps a stored certificate's key).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MiveRel.HttpConfig
{
    public static class HttpApi
    {
        public enum Error
        {
            OK = 0,
            ACCESS_DENIED = 5,
            NOT_FOUND = 1168
        }

        public enum InitFlag
        {
            HTTP_INITIALIZE_CONFIG = 2
        }

        [Flags]
        public enum SslConfigFlag
        {
            NegotiateClientCertificates = 2
        }

        public struct HTTPAPI_VERSION
        {
            public ushort Major;
            public ushort Minor;

            public HTTPAPI_VERSION(ushort major, ushort minor)
            {
                Major = major;
                Minor = minor;
            }
        }

        /// <summary>
        /// The folder Mono's HttpListener reads its port certificates from.
        /// </summary>
        internal static string ConfigFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener"); }
        }

        public static Error HttpInitialize(HTTPAPI_VERSION version, InitFlag flags, IntPtr reserved)
        {
            try
            {
                Directory.CreateDirectory(ConfigFolder);
            }
            catch (UnauthorizedAccessException)
            {
                return Error.ACCESS_DENIED;
            }
            return Error.OK;
        }

        public static Error HttpTerminate(InitFlag flags, IntPtr reserved)
        {
            return Error.OK;
        }
    }

    public enum ModifiedStatus
    {
        Unmodified,
        Added,
        Removed
    }

    /// <summary>
    /// One SSL certificate binding of an address and port. ApplyConfig adds or removes it according to
    /// Status; QueryConfig lists the bindings keyed "address:port".
    /// </summary>
    public class SslConfigItem
    {
        private const uint PvkMagic = 0xb0b5f11e;
        private const uint AtSignature = 2;

        public ModifiedStatus Status { get; set; }
        public IPAddress Address { get; set; }
        public UInt16 Port { get; set; }
        public byte[] Hash { get; set; }
        public string CertStoreName { get; set; }
        public Guid AppId { get; set; }
        public uint RevocationFreshnessTime { get; set; }
        public uint RevocationUrlRetrievalTimeout { get; set; }
        public string SslCtlIdentifier { get; set; }
        public string SslCtlStoreName { get; set; }
        public uint CertCheckMode { get; set; }
        public HttpApi.SslConfigFlag Flags { get; set; }

        private static string GetFilename(int port, string extension)
        {
            return Path.Combine(HttpApi.ConfigFolder, port + extension);
        }

        public static Hashtable QueryConfig()
        {
            var items = new Hashtable();
            foreach (string addressesFile in Directory.GetFiles(HttpApi.ConfigFolder, "*.addresses"))
            {
                var port = UInt16.Parse(Path.GetFileNameWithoutExtension(addressesFile));
                if (!File.Exists(GetFilename(port, ".cer")))
                {
                    continue;
                }
                var hash = new X509Certificate2(GetFilename(port, ".cer")).GetCertHash();
                foreach (string address in File.ReadAllLines(addressesFile).Where(a => a.Length > 0))
                {
                    items[address + ":" + port] = new SslConfigItem
                    {
                        Address = IPAddress.Parse(address),
                        Port = port,
                        Hash = hash
                    };
                }
            }
            return items;
        }

        public void ApplyConfig()
        {
            if (Status == ModifiedStatus.Unmodified)
            {
                return;
            }
            var addressesFile = GetFilename(Port, ".addresses");
            var addresses = File.Exists(addressesFile) ? File.ReadAllLines(addressesFile).ToList() : new System.Collections.Generic.List<string>();
            addresses.Remove(Address.ToString());
            if (Status == ModifiedStatus.Added)
            {
                WriteCertificateFiles();
                addresses.Add(Address.ToString());
            }
            if (addresses.Count > 0)
            {
                File.WriteAllLines(addressesFile, addresses);
            }
            else
            {
                // The last address of the port is unbound: the listener has no certificate for it any more.
                File.Delete(GetFilename(Port, ".cer"));
                File.Delete(GetFilename(Port, ".pvk"));
                File.Delete(addressesFile);
            }
        }

        private void WriteCertificateFiles()
        {
            string thumbprint = CertUtil.BytesToHex(Hash);
            X509Certificate2 certificate;
            StoreName storeName = (StoreName)Enum.Parse(typeof(StoreName), CertStoreName, true);
            using (var store = new X509Store(storeName, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                certificate = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).OfType<X509Certificate2>().FirstOrDefault();
            }
            if (certificate == null)
            {
                throw new HttpSecurityManagerException(HttpApi.Error.NOT_FOUND, "Certificate " + thumbprint + " not found in store " + CertStoreName);
            }
            byte[] keyBlob;
            try
            {
                using (var key = new RSACryptoServiceProvider(new CspParameters
                {
                    KeyContainerName = thumbprint,
                    Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey
                }))
                {
                    keyBlob = key.ExportCspBlob(true);
                }
            }
            catch (CryptographicException)
            {
                throw new HttpSecurityManagerException(HttpApi.Error.NOT_FOUND, "Private key of certificate " + thumbprint + " not found");
            }
            File.WriteAllBytes(GetFilename(Port, ".cer"), certificate.RawData);
            using (var writer = new BinaryWriter(File.Create(GetFilename(Port, ".pvk"))))
            {
                // PVK header: magic, reserved, key type, encrypted, salt length, key length; then the key blob.
                writer.Write(PvkMagic);
                writer.Write(0u);
                writer.Write(AtSignature);
                writer.Write(0u);
                writer.Write(0u);
                writer.Write((uint)keyBlob.Length);
                writer.Write(keyBlob);
            }
        }
    }

    public static class CertUtil
    {
        /// <summary>
        /// Upper-case hex digits, as in a certificate thumbprint.
        /// </summary>
        public static string BytesToHex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }

    public class HttpSecurityManagerException : Exception
    {
        public HttpApi.Error Error { get; private set; }

        public HttpSecurityManagerException(HttpApi.Error error, string message)
            : base(message)
        {
            Error = error;
        }
    }
}
