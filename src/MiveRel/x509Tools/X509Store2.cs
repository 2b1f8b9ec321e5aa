using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MiveRel.x509Tools
{
    /// <summary>
    /// A certificate store opened for the lifetime of the object. A certificate is added together with
    /// its private key: the key is kept in the key container named after the certificate's thumbprint
    /// (the machine's containers for the LocalMachine stores), where the HTTP SSL configuration finds the
    /// key of a bound certificate. Removing the certificate deletes that container.
    /// </summary>
    public class X509Store2 : IDisposable
    {
        private readonly X509Store _store;

        public X509Store2(StoreName storeName, StoreLocation storeLocation, OpenFlags flags)
        {
            _store = new X509Store(storeName, storeLocation);
            _store.Open(flags);
        }

        public void Add(X509Certificate2 certificate)
        {
            // Mono's store takes a certificate for a stored one with the same issuer and serial number
            // and keeps the stored one: that one is removed first.
            foreach (var stored in _store.Certificates.Find(X509FindType.FindBySerialNumber, certificate.SerialNumber, false))
            {
                if (stored.Issuer == certificate.Issuer && stored.Thumbprint != certificate.Thumbprint)
                {
                    _store.Remove(stored);
                }
            }
            _store.Add(certificate);
            if (certificate.HasPrivateKey)
            {
                using (var key = new RSACryptoServiceProvider(GetKeyContainer(certificate)))
                {
                    key.ImportParameters(((RSA)certificate.PrivateKey).ExportParameters(true));
                    key.PersistKeyInCsp = true;
                }
            }
        }

        public void Remove(X509Certificate2 certificate)
        {
            _store.Remove(certificate);
            if (certificate.HasPrivateKey)
            {
                using (var key = new RSACryptoServiceProvider(GetKeyContainer(certificate)))
                {
                    key.PersistKeyInCsp = false;
                    key.Clear();
                }
            }
        }

        private CspParameters GetKeyContainer(X509Certificate2 certificate)
        {
            var parameters = new CspParameters { KeyContainerName = certificate.Thumbprint };
            if (_store.Location == StoreLocation.LocalMachine)
            {
                parameters.Flags = CspProviderFlags.UseMachineKeyStore;
            }
            return parameters;
        }

        public void Dispose()
        {
            _store.Close();
        }
    }
}
