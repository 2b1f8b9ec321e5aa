/*
 * Creates, installs and removes the HTTPS server certificates for the service port, keeping every
 * certificate, key and request as files in the assembly's directory. On start,
 * InitializeCertificates binds an externally signed host.pfx if one exists. Otherwise it makes
 * sure a local self-signed CA exists (GenerateCA), issues a host certificate from a fresh key and
 * request (GenerateCSRFile, then GenerateServerSSLCertificateFromCSR), adds it to the machine's
 * personal store and binds it to every host address. GetCSRString hands out the request for an
 * outside CA to sign, and InstallVCenterSignedCertificate and InstallVCenterCACertificate take the
 * results back. The private key in host.key ties these steps together, and ResetCertificates
 * undoes the bindings, the store entries and the files.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;
using MiveRel.x509Tools;
using System.Reflection;
using OpenSSL.Core;
using OpenSSL.Crypto;
using OpenSSL.X509;
using X509Certificate = OpenSSL.X509.X509Certificate;

namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// All state lives in static fields that every caller in the process shares.
    /// </summary>
    public class VASASslCertHelper
    {
        public static string VASAProtocol { get { return "https"; } }
        /// <summary>
        /// Directory of the running assembly; every certificate, key, request and serial file this
        /// class reads, writes or deletes is resolved against it.
        /// </summary>
        private static string _executingAssemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static string ExecutingAssemblyLocation { get { return _executingAssemblyLocation; } }
        /// <summary>
        /// Thumbprint of the certificate most recently passed to BindServerCertificate; null before
        /// any bind and empty after ResetCertificates.
        /// </summary>
        private static string _currentServerCertificateHash;
        public static string CurrentServerCertificateHash { get { return _currentServerCertificateHash; } }
        /// <summary>
        /// Set by InitializeCertificates from whether VCenterCACertificateFilename exists, set to
        /// true by InstallVCenterCACertificate and cleared by ResetCertificates.
        /// </summary>
        private static bool _httpTransportRequireClientCertificate = false;
        public static bool HttpTransportRequireClientCertificate { get { return _httpTransportRequireClientCertificate; } }
        /// <summary>
        /// PKCS12 bundle of the local CA; InitializeCertificates only checks that this file exists,
        /// while signing loads the separate LocalCA.crt and LocalCA.key.
        /// </summary>
        public static string CaCertificateFilename { get { return Path.Combine(_executingAssemblyLocation, "LocalCA.pfx"); } }
        public static string HostSelfSignedCertificateFilename { get { return Path.Combine(_executingAssemblyLocation, "host_selfsigned.pfx"); } }
        public static string HostVCenterSignedCertificateFilename { get { return Path.Combine(_executingAssemblyLocation, "host.pfx"); } }
        public static string VCenterCACertificateFilename { get { return Path.Combine(_executingAssemblyLocation, "vCenterCA.cer"); } }

        /// <summary>
        /// Generates self-signed CA certificate
        /// </summary>
        /// <param name="caCertificateFilename">Output PKCS12 (.pfx) file name</param>
        public static bool GenerateCA(string caCertificateFilename)
        {
            // Delete CA private key
            FileInfo fileInfo = new FileInfo(Path.Combine(_executingAssemblyLocation, "LocalCA.key"));
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            // Each run starts from an empty LocalCA.key and LocalCA.crt, so a failure before the
            // writes below leaves empty files rather than the previous CA.
            fileInfo.Create().Dispose();

            // Delete CA certificate .crt
            fileInfo = new FileInfo(Path.Combine(_executingAssemblyLocation, "LocalCA.crt"));
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            fileInfo.Create().Dispose();

            // Create CA serial if missing
            fileInfo = new FileInfo(Path.Combine(_executingAssemblyLocation, "LocalCA.serial"));
            // An existing serial file is kept as it is; only a missing one is created and seeded
            // with eight zero digits.
            if (!fileInfo.Exists)
                { 
                fileInfo.Create().Dispose();
                using (var bio = BIO.File(Path.Combine(_executingAssemblyLocation, "LocalCA.serial"), "w"))
                {
                    bio.Write("00000000");
                    bio.SetClose(BIO.CloseOption.Close);
                }
            }

            // Serial number
            FileSerialNumber serialNumber = new FileSerialNumber(Path.Combine(_executingAssemblyLocation, "LocalCA.serial"));

            // Create RSA key pair
            OpenSSL.Crypto.RSA rsa = new OpenSSL.Crypto.RSA();
            // 2048-bit RSA key with public exponent 65537; each call replaces the CA key, so host
            // certificates signed by an earlier CA no longer chain to the new CA certificate.
            BigNumber bn = 65537;
            rsa.GenerateKeys(2048, bn, null, null);
            var CAKeyPair = new CryptoKey(rsa);
            using (var bio = BIO.File(Path.Combine(_executingAssemblyLocation, "LocalCA.key"), "w"))
            {
                // The key is stored encrypted with AES-128-CBC under the same passphrase that the
                // signing methods pass to CryptoKey.FromPrivateKey, so both must change together.
                CAKeyPair.WritePrivateKey(bio, Cipher.AES_128_CBC, "secret");
                bio.SetClose(BIO.CloseOption.Close);
            }

            // Make self-signed CA certificate
            var caSubjectName = new X509Name();
            caSubjectName.Country = "US";
            caSubjectName.Common = "MiveRelVASACA";
            caSubjectName.Organization = "MiveRel";
            caSubjectName.OrganizationUnit = "VASA";

            // pathlen:0 lets this CA sign end-entity certificates but no subordinate CA; none of
            // these extensions is marked critical.
            var caExtensions = new List<X509V3ExtensionValue>
                {
                    new X509V3ExtensionValue("basicConstraints", false, "CA:true,pathlen:0"),
                    new X509V3ExtensionValue("nsCertType",       false, "sslCA,emailCA,objCA"),
                    new X509V3ExtensionValue("nsComment",        false, "MiveRel VASA CA"),
                };

            // The certificate is valid for 365 days starting at the local DateTime.Now and is
            // signed with SHA-256 by its own key.
            var ca = X509CertificateAuthority.SelfSigned(
                serialNumber,
                CAKeyPair,
                MessageDigest.SHA256,
                caSubjectName,
                DateTime.Now,
                TimeSpan.FromDays(365),
                caExtensions);

            // GenerateServerSSLCertificateFromCSR and SaveServerSSLCertificateFromVCenter load
            // this copy back; the DER copy below is not read anywhere in this class.
            using (var bio = BIO.File(Path.Combine(_executingAssemblyLocation, "LocalCA.crt"), "w"))
            {
                ca.Certificate.Write(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

            // Additionally save certificate in DER format (.cer)
            using (var bio = BIO.File(Path.Combine(_executingAssemblyLocation, "LocalCA.cer"), "w"))
            {
                ca.Certificate.Write_DER(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

            // The chain holds the CA certificate itself, so the PKCS12 output carries it both as
            // the main certificate and as a chain entry.
            OpenSSL.Core.Stack<X509Certificate> caCertificateChain = new OpenSSL.Core.Stack<X509Certificate>();
            caCertificateChain.Add(ca.Certificate);

            var cp12 = new PKCS12("secret", CAKeyPair, ca.Certificate, caCertificateChain);
            using (var bio = BIO.File(caCertificateFilename, "w"))
            {
                cp12.Write(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

 
            // This is the only return; exceptions from file or OpenSSL calls are not caught and
            // reach the caller.
            return true;
        }

        /// <summary>
        /// Creates a new host key in host.key and a signed certificate request for it in
        /// csrFilename, and returns false only when the request fails to verify against that key.
        /// Every call replaces host.key, so a certificate issued for an earlier request no longer
        /// matches the key that GenerateServerSSLCertificateFromCSR and
        /// SaveServerSSLCertificateFromVCenter pair it with.
        /// </summary>
        public static bool GenerateCSRFile(List<string> hostnames, List<string> ipAddresses, 
            string csrFilename, bool bUseIPAsSAN = false)
        {
            // Delete private key
            FileInfo fileInfo = new FileInfo(Path.Combine(_executingAssemblyLocation, "host.key"));
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            fileInfo.Create().Dispose();

            // Delete CSR file

            fileInfo = new FileInfo(csrFilename);
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            // Both outputs are truncated up front; if verification fails below, host.key holds the
            // new key but csrFilename stays empty.
            fileInfo.Create().Dispose();

            // Create RSA key pair
            OpenSSL.Crypto.RSA rsa = new OpenSSL.Crypto.RSA();
            BigNumber bn = 65537;
            rsa.GenerateKeys(2048, bn, null, null);
            var hostKeyPair = new CryptoKey(rsa);
            using (var bio = OpenSSL.Core.BIO.File(Path.Combine(_executingAssemblyLocation, "host.key"), "w"))
            {
                hostKeyPair.WritePrivateKey(bio, Cipher.AES_128_CBC, "secret");
                bio.SetClose(BIO.CloseOption.Close);
            }

            var subjectName = new X509Name();
            subjectName.Country = "US";
            subjectName.Common = "MiveRelVASA";
            subjectName.Organization = "MiveRel";
            subjectName.OrganizationUnit = "VASA";

            // None of these extensions is critical, and CA:false keeps the issued certificate from
            // acting as a CA.
            var certExtensions = new List<X509V3ExtensionValue>
                {
                    new X509V3ExtensionValue("nsCertType",       false, "server"),
                    new X509V3ExtensionValue("keyUsage", false, "digitalSignature,nonRepudiation,keyEncipherment"),
                    new X509V3ExtensionValue("extendedKeyUsage", false, "msSGC,nsSGC,serverAuth"),
                    new X509V3ExtensionValue("basicConstraints", false, "CA:false"),
                };
            if (!bUseIPAsSAN) 
            {
                hostnames.ForEach(hostname => {
                    certExtensions.Add(new X509V3ExtensionValue("subjectAltName", false,
                        string.Format("DNS:{0}", hostname)));
                });
            } else
            {
                ipAddresses.ForEach(ipAddress => {
                    certExtensions.Add(new X509V3ExtensionValue("subjectAltName", false,
                        string.Format("IP:{0}", ipAddress)));
                });
            }

            var certRequest = new OpenSSL.X509.X509Request(0, subjectName, hostKeyPair, certExtensions);
            certRequest.Sign(hostKeyPair, MessageDigest.SHA1);

            // Checks that the signature just made matches hostKeyPair; on a mismatch nothing is
            // written to csrFilename.
            if (!certRequest.Verify(hostKeyPair))
            {
                return false;
            }

            // Save host.csr
            using (var bio = OpenSSL.Core.BIO.File(csrFilename, "w"))
            {
                certRequest.Write(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

            return true;
        }

        /// <summary>
        /// Issues the host certificate from csrFilename with the local CA and writes a PKCS12
        /// bundle (host key, issued certificate, CA in the chain) to hostCertificateFilename.
        /// GenerateCA must already have produced LocalCA.crt, LocalCA.key and LocalCA.serial, and
        /// host.key must hold the key the request was made with.
        /// </summary>
        public static bool GenerateServerSSLCertificateFromCSR(string csrFilename, string hostCertificateFilename)
        {                      
            // Serial number
            FileSerialNumber serialNumber = new FileSerialNumber(Path.Combine(_executingAssemblyLocation, "LocalCA.serial"));

            // Read CSR
            OpenSSL.X509.X509Request certRequest;
            using(var bio = new BIO(System.IO.File.ReadAllBytes(csrFilename)))
                certRequest = new OpenSSL.X509.X509Request(bio);

            // Read certificate private key
            CryptoKey certKeyPair;
            using (var bio = new BIO(System.IO.File.ReadAllBytes(Path.Combine(_executingAssemblyLocation, "host.key"))))
                {
                certKeyPair = CryptoKey.FromPrivateKey(bio, "secret");
                bio.SetClose(BIO.CloseOption.Close);
            }
            // Confirms that the request was signed by the key in host.key; for a request made with
            // another key, false is returned before anything is loaded or written.
            if (!certRequest.Verify(certKeyPair))
            {
                return false;
            }

            // Load CA certificate & key
            X509Certificate caCertificate;
            using (var bio = new BIO(System.IO.File.ReadAllBytes(Path.Combine(_executingAssemblyLocation, "LocalCA.crt"))))
            {
                caCertificate = new OpenSSL.X509.X509Certificate(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

            CryptoKey caKeyPair;
            using (var bio = new BIO(System.IO.File.ReadAllBytes(Path.Combine(_executingAssemblyLocation, "LocalCA.key"))))
            {
                caKeyPair = CryptoKey.FromPrivateKey(bio, "secret");
                bio.SetClose(BIO.CloseOption.Close);
            }

            // Sign CSR with CA
            var ca = new X509CertificateAuthority(caCertificate, caKeyPair, serialNumber);
            // The issued certificate is valid for 365 days from the current local time.
            var x509Certificate = ca.ProcessRequest(certRequest, DateTime.Now, DateTime.Now + TimeSpan.FromDays(365), null, null, MessageDigest.DSS1, true);
              

            // Build certificate chain
            OpenSSL.Core.Stack<X509Certificate> caCertificateChain = new OpenSSL.Core.Stack<X509Certificate>();
            caCertificateChain.Add(caCertificate);

            // The same passphrase protects this bundle, which InitializeCertificates later opens
            // with X509Certificate2.
            var p12 = new PKCS12("secret", certKeyPair, x509Certificate, caCertificateChain);
            using (var bio = BIO.File(hostCertificateFilename, "w"))
            {
                p12.Write(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

            return true;
        }

        /// <summary>
        /// Turns the base64 certificate body from an external CA into PEM, pairs it with the key in
        /// host.key and writes a PKCS12 bundle. The certificate must have been issued for the
        /// request that GenerateCSRFile made with that key.
        /// </summary>
        private static bool SaveServerSSLCertificateFromVCenter(string certificateInPEMstripped, 
            string hostCertificateFilename)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-----BEGIN CERTIFICATE-----");
            // Drops the last two characters of the input before wrapping it in PEM markers; an
            // input shorter than two characters makes Substring throw ArgumentOutOfRangeException.
            certificateInPEMstripped = certificateInPEMstripped.Substring(0,
                certificateInPEMstripped.Length - 2);
            sb.AppendLine(certificateInPEMstripped);
            sb.AppendLine("-----END CERTIFICATE-----");

            string pem = sb.ToString();

            X509Certificate x509Certificate = null;
            using (var bio = new BIO(pem))
            {
                x509Certificate = new OpenSSL.X509.X509Certificate(bio);
            }
            if (x509Certificate == null)
            {
                return false;
            }

            // Read certificate private key
            CryptoKey certKeyPair;
            using (var bio = new BIO(System.IO.File.ReadAllBytes(Path.Combine(_executingAssemblyLocation
                , "host.key"))))
            {
                certKeyPair = CryptoKey.FromPrivateKey(bio, "secret");
                bio.SetClose(BIO.CloseOption.Close);
            }

            // Read CA certificate
            X509Certificate caCertificate;
            using (var bio = new BIO(System.IO.File.ReadAllBytes(Path.Combine(_executingAssemblyLocation
                , "LocalCA.crt"))))
            {
                caCertificate = new OpenSSL.X509.X509Certificate(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }

            // Build certificate chain
            OpenSSL.Core.Stack<X509Certificate> caCertificateChain = new OpenSSL.Core.Stack<X509Certificate>();
            caCertificateChain.Add(caCertificate);

            var p12 = new PKCS12("secret", certKeyPair, x509Certificate, caCertificateChain);
            using (var bio = BIO.File(hostCertificateFilename, "w"))
            {
                p12.Write(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }
            return true;
        }

        /// <summary>
        /// Uses the same PEM wrapping and two-character trim as
        /// SaveServerSSLCertificateFromVCenter, but keeps only the certificate and writes it in DER
        /// form, with no key.
        /// </summary>
        private static bool SaveVCenterCACertificate(string certificateInPEMstripped, 
            string vCenterCACertificateFilename)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-----BEGIN CERTIFICATE-----");
            certificateInPEMstripped = certificateInPEMstripped.Substring(0,
                certificateInPEMstripped.Length - 2);
            sb.AppendLine(certificateInPEMstripped);
            sb.AppendLine("-----END CERTIFICATE-----");

            string pem = sb.ToString();

            X509Certificate x509Certificate = null;
            using (var bio = new BIO(pem))
            {
                x509Certificate = new OpenSSL.X509.X509Certificate(bio);
            }

            using (var bio = OpenSSL.Core.BIO.File(vCenterCACertificateFilename, "w"))
            {
                x509Certificate.Write_DER(bio);
                bio.SetClose(BIO.CloseOption.Close);
            }
            return true;
        }


        /// <summary>
        /// Removes every file with these six extensions from the assembly directory, not only the
        /// names this class creates; because the .serial file goes too, the next GenerateCA seeds a
        /// new serial file.
        /// </summary>
        protected static void DeleteAllCertificateFiles()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(_executingAssemblyLocation);
            var files = directoryInfo.EnumerateFiles("*.key");
            foreach (var file in files)
            {
                file.Delete();
            }
            files = directoryInfo.EnumerateFiles("*.crt");
            foreach (var file in files)
            {
                file.Delete();
            }
            files = directoryInfo.EnumerateFiles("*.cer");
            foreach (var file in files)
            {
                file.Delete();
            }
            files =directoryInfo.EnumerateFiles("*.pfx");
            foreach (var file in files)
            {
                file.Delete();
            }
            files = directoryInfo.EnumerateFiles("*.csr");
            foreach (var file in files)
            {
                file.Delete();
            }
            files = directoryInfo.EnumerateFiles("*.serial");
            foreach (var file in files)
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Startup path, where order matters. The client-certificate flag is set first, and an
        /// existing externally signed host.pfx wins over everything else. Only without it are the
        /// local CA and the self-signed certificate created as needed and bound. Example: a fresh
        /// directory runs GenerateCA, GenerateCSRFile and GenerateServerSSLCertificateFromCSR, then
        /// adds host_selfsigned.pfx to the personal store and binds it; a second start finds both
        /// .pfx files and only adds and binds.
        /// </summary>
        public static void InitializeCertificates()
        {            
            var ipList = MiveRel.ClusterService.Plugins.VASA.Configuration.GetAllHostIP();
            
            if (new FileInfo(VCenterCACertificateFilename).Exists)
            {
                _httpTransportRequireClientCertificate = true;
            }  else
            {                
                _httpTransportRequireClientCertificate = false;
            }

            // This path adds nothing to a store, because InstallVCenterSignedCertificate added the
            // certificate when it wrote the file; it binds with client certificate checking on.
            if (new FileInfo(HostVCenterSignedCertificateFilename).Exists)
            {
                var cert2 = new X509Certificate2(HostVCenterSignedCertificateFilename, "secret",
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable |
                    X509KeyStorageFlags.PersistKeySet);

                BindServerCertificate(ipList, cert2, true);
                return;
            }

            if (!new FileInfo(CaCertificateFilename).Exists)
            {
                GenerateCA(CaCertificateFilename);
            }

            // Make server SSL certificate
            if (!new FileInfo(HostSelfSignedCertificateFilename).Exists)
            {
                // When a binding IP is configured, the request names only that IP as its
                // alternative name; when it is empty, the host name is used instead.
                string ip = Configuration.GetBindingIP();
                bool bUseIPAsSAN = !String.IsNullOrEmpty(ip);
                string csrFilename = Path.Combine(_executingAssemblyLocation, "host.csr");
                GenerateCSRFile(new List<string> { Configuration.GetHostName() },
                    new List<string> { ip }, csrFilename, bUseIPAsSAN );
                GenerateServerSSLCertificateFromCSR(csrFilename, HostSelfSignedCertificateFilename);                
            }

            // MachineKeySet and PersistKeySet keep the imported private key in the machine key
            // store rather than in a per-user, temporary one.
            var cert = new X509Certificate2(HostSelfSignedCertificateFilename, "secret",
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable |
                    X509KeyStorageFlags.PersistKeySet);

            using (X509Store2 store = new X509Store2(StoreName.My, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
            {
                store.Add(cert);
            }

            // The certificate is bound without client certificate checking, regardless of
            // _httpTransportRequireClientCertificate.
            BindServerCertificate(ipList, cert);
        }

        /// <summary>
        /// For each address, looks up the certificate bound to it on
        /// Configuration.ServicePortNumber. When that binding already has this certificate's
        /// thumbprint and bForceRebind is false, the address is left alone; otherwise any existing
        /// binding is removed and this certificate is bound with the given client-certificate
        /// setting. A bind failure is written to the console and the loop moves on to the next
        /// address.
        /// </summary>
        private static void BindServerCertificate(IEnumerable<string> ipList, X509Certificate2 serverCertificate, 
            bool bCheckClientCertificate = false, bool bForceRebind = false)
        {
            using (var manager = HttpSecurityManager.Instance)
            {
                foreach (string ip in ipList)
                {
                    var thumbprint = manager.GetBindedCertificateThumbprint(ip, Configuration.ServicePortNumber);

                    if (!string.IsNullOrEmpty(thumbprint))
                    {
                        // this is our certificate
                        if (thumbprint.Equals(serverCertificate.Thumbprint))
                        {
                            if (!bForceRebind)
                            {
                                continue;
                            }
                            manager.UnbindCertificateFromAddress(ip,
                            Configuration.ServicePortNumber);
                            manager.BindCertificateToAddress(ip, Configuration.ServicePortNumber,
                            serverCertificate.Thumbprint, bCheckClientCertificate);
                        }
                    }

                    if (!string.IsNullOrEmpty(thumbprint))
                    {
                        // remove existing certificate
                        manager.UnbindCertificateFromAddress(ip,
                            Configuration.ServicePortNumber);
                    }
                    // bind new
                    Console.WriteLine(string.Format("Binding to {0}:{1}", ip, Configuration.ServicePortNumber));
                    try
                    {
                        manager.BindCertificateToAddress(ip, Configuration.ServicePortNumber,
                            serverCertificate.Thumbprint, bCheckClientCertificate);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(string.Format("Binding error:"));
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            // The thumbprint is recorded after the loop even when some binds failed, so it
            // reflects the certificate requested rather than what every address ended up with.
            _currentServerCertificateHash = serverCertificate.Thumbprint;
        }
        /// <summary>
        /// Removes the binding on the service port for every given address without first checking
        /// whether one exists.
        /// </summary>
        private static void UnbindServerCertificate(IEnumerable<string> ipList)
        {
            using (var manager = HttpSecurityManager.Instance)
            {
                foreach (string ip in ipList)
                {
                    manager.UnbindCertificateFromAddress(ip,
                        Configuration.ServicePortNumber);
                }
            }
        }

        /// <summary>
        /// Returns the text of host.csr as GenerateCSRFile last wrote it; File.ReadAllText throws
        /// if the file was never created.
        /// </summary>
        public static string GetCSRString()
        {
            string csrFilename = Path.Combine(_executingAssemblyLocation, "host.csr");
            return System.IO.File.ReadAllText(csrFilename);
        }

        /// <summary>
        /// Stores the externally signed certificate as host.pfx with the current host key, adds it
        /// to the machine personal store and binds it with client certificate checking. Addresses
        /// already bound to the same thumbprint are skipped because no rebind is forced.
        /// </summary>
        public static void InstallVCenterSignedCertificate(string certificateInPEMstripped)
        {
            SaveServerSSLCertificateFromVCenter(certificateInPEMstripped, 
                HostVCenterSignedCertificateFilename);

            var cert = new X509Certificate2(HostVCenterSignedCertificateFilename, "secret", 
                X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | 
                X509KeyStorageFlags.PersistKeySet);

            using (X509Store2 store = new X509Store2(StoreName.My, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
            {
                store.Add(cert);
            }

            BindServerCertificate(MiveRel.ClusterService.Plugins.VASA.Configuration.GetAllHostIP(), cert, true);
        }

        /// <summary>
        /// Replaces the trusted CA file and adds that CA to the machine Trusted Root store. It then
        /// switches the service to require client certificates and force-rebinds the host
        /// certificate on every address.
        /// </summary>
        public static void InstallVCenterCACertificate(String certificateInPEMstripped)
        {
            FileInfo fileInfo = new FileInfo(VCenterCACertificateFilename);
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            SaveVCenterCACertificate(certificateInPEMstripped, VCenterCACertificateFilename);

            // Install vCenter CA certificate in Trusted Root 
            using (X509Store2 store2 = new X509Store2(StoreName.Root, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
            {

                // The password is empty because the DER file holds only a certificate and no key.
                store2.Add(new X509Certificate2(VCenterCACertificateFilename, "", X509KeyStorageFlags.MachineKeySet |
                X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet));
            }

            // Captured before both flags are set to true below, so a restart is requested when
            // either flag was still false. Example: on a first install the in-memory flag is
            // false, so the value is true and the service restarts; a repeat install with both
            // flags already true only rebinds.
            bool httpTransportCertificatesUpdatedTmp = !_httpTransportRequireClientCertificate ||
                !Configuration.HttpTransportRequireClientCertificate;

            X509Certificate2 cert = null;
             
            // Install VASA provider server SSL certificate that is signed by vCenter CA
            fileInfo = new FileInfo(HostVCenterSignedCertificateFilename);
            // Prefers the externally signed host.pfx; otherwise it uses the self-signed one, which
            // must then exist or X509Certificate2 throws.
            if (fileInfo.Exists)
            {
                cert = new X509Certificate2(HostVCenterSignedCertificateFilename, "secret",
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            } else
            {
                cert = new X509Certificate2(HostSelfSignedCertificateFilename, "secret", 
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            }
            
            // Require client certificate
            _httpTransportRequireClientCertificate = true;
            Configuration.HttpTransportRequireClientCertificate = true;
            // The rebind is forced so that addresses already holding this same certificate are
            // rebound with client certificate checking turned on.
            BindServerCertificate(Configuration.GetAllHostIP(), cert, true, true);

            if (httpTransportCertificatesUpdatedTmp)
            {
                // Restart VASA service to bind HTTP transport mode with network
                // interfaces
                Configuration.RestartVASA_Async();

            }
             
        }

        /// <summary>
        /// Undoes InitializeCertificates and the install methods: unbinds every address, removes
        /// the store entries, deletes all certificate files and clears the client-certificate flag.
        /// Store removal runs before DeleteAllCertificateFiles because the certificates to remove
        /// are loaded from those files.
        /// </summary>
        public static void ResetCertificates()
        {

            _currentServerCertificateHash = "";

            var ipList = MiveRel.ClusterService.Plugins.VASA.Configuration.GetAllHostIP();

            UnbindServerCertificate(ipList);

            using (X509Store2 store2 = new X509Store2(StoreName.Root, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
            {
                var fileInfo = new FileInfo(VCenterCACertificateFilename);
                if (fileInfo.Exists)
                {
                    // Remove vCenter CA certificate in Trusted Root 
                    store2.Remove(new X509Certificate2(VCenterCACertificateFilename, "", X509KeyStorageFlags.MachineKeySet |
                    X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet));
                }
            }

            using (X509Store2 store = new X509Store2(StoreName.My, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
            {
                var fileInfo = new FileInfo(HostSelfSignedCertificateFilename);
                if (fileInfo.Exists)
                {
                    // Remove server self-signed certificate
                    store.Remove(new X509Certificate2(HostSelfSignedCertificateFilename, "secret",
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet));
                }
                fileInfo = new FileInfo(HostVCenterSignedCertificateFilename);
                if (fileInfo.Exists)
                {
                    store.Remove(new X509Certificate2(HostVCenterSignedCertificateFilename, "secret", X509KeyStorageFlags.MachineKeySet |
                    X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet));
                }
            }

            DeleteAllCertificateFiles();
            _httpTransportRequireClientCertificate = false;
        }
    }
}
