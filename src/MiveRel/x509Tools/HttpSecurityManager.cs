using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiveRel.HttpConfig;


namespace MiveRel.x509Tools
{
    public class HttpSecurityManager : IDisposable
    {
        private bool _isInitialized;
        private static volatile HttpSecurityManager _instance;
        private bool _disposed;
        private static object _syncRoot = new Object();


        public static HttpSecurityManager Instance
        {
            get
            {                
                // Double-checked locking; _instance is volatile and set only once the manager is
                // initialized, so other threads never see one that is not, and a failed
                // initialization leaves it null for the next access to try again.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            HttpSecurityManager instance = new HttpSecurityManager();
                            instance.Initialize();
                            if (instance._isInitialized)
                            {
                                _instance = instance;
                            }
                        }
                    }
                }
                return _instance;
            }
        }

        private HttpSecurityManager()
        {
        }

        /// <summary>
        /// Expects an even-length string of hex digit pairs with no separators, e.g. "A1B2" gives
        /// {0xA1, 0xB2}; odd length or non-hex characters throw.
        /// </summary>
        protected static Byte[] StringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        private void Initialize()
        {
            // Initialize the HTTP Server API
            HttpApi.Error err = HttpApi.HttpInitialize(
                new HttpApi.HTTPAPI_VERSION(1, 0),
                HttpApi.InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero);

            if (err != HttpApi.Error.OK)
            {
                throw new HttpSecurityManagerException(err,
                    String.Format("HttpInitialize failed (" + err +
                        ").  The application will exit."));
            }
            else
            {
                _isInitialized = true;
            }

        }
        // Applies given SSL certificate to the given IP address,port
        // Set bCheckClientCertificate if you want to request the client certificate during TLS handshake 
        public void BindCertificateToAddress(String ipAddress, Int32 port, String certificateThumbprint, Boolean bCheckClientCertificate = false)
        {
            HttpApi.SslConfigFlag dwControlFlag = 0;

            if (bCheckClientCertificate)
                dwControlFlag |= HttpApi.SslConfigFlag.NegotiateClientCertificates;

            SslConfigItem item = new SslConfigItem()
            {
                Status = ModifiedStatus.Added,
                Address = System.Net.IPAddress.Parse(ipAddress),
                Port = (UInt16)port,
                CertStoreName = "MY",
                AppId = Guid.NewGuid(),
                Hash = StringToByteArray(certificateThumbprint),
                RevocationFreshnessTime = 0,
                RevocationUrlRetrievalTimeout = 0,
                SslCtlIdentifier = "",
                SslCtlStoreName = "",
                CertCheckMode = 0,
                Flags = dwControlFlag
            };                      
            item.ApplyConfig();
        }
        // Unbind certificate from the application that is bound to IPAddress:port
        public void UnbindCertificateFromAddress(String ipAddress, Int32 port)
        {
            SslConfigItem item = GetBindingItem(ipAddress, (UInt16)port);
            // With no binding for the address, nothing is changed.
            if (item != null)
            {
                item.Status = ModifiedStatus.Removed;
                item.ApplyConfig();                
            }
        }
        // Gets the certificate binded to given IP address and port
        // If no certificate has been bind - returns null
        public String GetBindedCertificateThumbprint(String ipAddress, Int32 port)
        {
            SslConfigItem item = GetBindingItem(ipAddress, port);
            if (item == null)
                return null;                
            return CertUtil.BytesToHex(item.Hash);            
        }

        protected SslConfigItem GetBindingItem(String ipAddress, Int32 port)
        {
            String key = ipAddress + ":" + port;
            // For some reasons Linq to Objects doesn't work on the Dictionary
            foreach (DictionaryEntry kvp in SslConfigItem.QueryConfig())
            {
                if (kvp.Key.Equals(key))
                    return (SslConfigItem)kvp.Value;
            }
            return null;
        }

        public void Dispose()
        {     
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing) 
        { 
            // Repeated Dispose calls do nothing.
            if (_disposed)
                return;

            if (disposing)
            {
                // Clearing the singleton makes the next Instance access create and initialize a
                // new manager.
                _instance = null;
            }

            // HttpTerminate is called only to pair with a successful HttpInitialize.
            if (_isInitialized)
            {
                HttpApi.HttpTerminate(HttpApi.InitFlag.HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
                _isInitialized = false;
            }

            _disposed = true;
        }
    }
}
