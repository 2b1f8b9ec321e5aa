// Stand-in for the OpenSSL.NET library (namespace OpenSSL.X509): the members VASASslCertHelper calls.
// Names, extensions, certificate requests, certificates and PKCS#12 files are built, signed, read and
// written by the BouncyCastle.Cryptography package. The PKCS#12 file uses PBE-SHA1-3DES, which Mono reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OpenSSL.Core;
using OpenSSL.Crypto;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Misc;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Asn1X509 = Org.BouncyCastle.Asn1.X509;
using BcX509Certificate = Org.BouncyCastle.X509.X509Certificate;
using BcX509Name = Org.BouncyCastle.Asn1.X509.X509Name;
using BcX509Extensions = Org.BouncyCastle.Asn1.X509.X509Extensions;

namespace OpenSSL.X509
{
    /// <summary>
    /// A distinguished name; its entries keep the order in which they were first set.
    /// </summary>
    public class X509Name
    {
        private readonly List<KeyValuePair<DerObjectIdentifier, string>> _entries = new List<KeyValuePair<DerObjectIdentifier, string>>();

        public string Country { get { return Get(BcX509Name.C); } set { Set(BcX509Name.C, value); } }
        public string Common { get { return Get(BcX509Name.CN); } set { Set(BcX509Name.CN, value); } }
        public string Organization { get { return Get(BcX509Name.O); } set { Set(BcX509Name.O, value); } }
        public string OrganizationUnit { get { return Get(BcX509Name.OU); } set { Set(BcX509Name.OU, value); } }

        private string Get(DerObjectIdentifier oid)
        {
            return _entries.Where(e => e.Key.Equals(oid)).Select(e => e.Value).FirstOrDefault();
        }

        private void Set(DerObjectIdentifier oid, string value)
        {
            int index = _entries.FindIndex(e => e.Key.Equals(oid));
            var entry = new KeyValuePair<DerObjectIdentifier, string>(oid, value);
            if (index < 0)
            {
                _entries.Add(entry);
            }
            else
            {
                _entries[index] = entry;
            }
        }

        internal BcX509Name ToBcName()
        {
            return new BcX509Name(_entries.Select(e => e.Key).ToList(), _entries.Select(e => e.Value).ToList());
        }
    }

    /// <summary>
    /// An X.509 v3 extension written the way an OpenSSL configuration file writes it, e.g.
    /// ("basicConstraints", false, "CA:true,pathlen:0") or ("subjectAltName", false, "DNS:host").
    /// </summary>
    public class X509V3ExtensionValue
    {
        private static readonly Dictionary<string, int> KeyUsageBits = new Dictionary<string, int>
        {
            { "digitalSignature", Asn1X509.KeyUsage.DigitalSignature },
            { "nonRepudiation", Asn1X509.KeyUsage.NonRepudiation },
            { "keyEncipherment", Asn1X509.KeyUsage.KeyEncipherment },
            { "dataEncipherment", Asn1X509.KeyUsage.DataEncipherment },
            { "keyAgreement", Asn1X509.KeyUsage.KeyAgreement },
            { "keyCertSign", Asn1X509.KeyUsage.KeyCertSign },
            { "cRLSign", Asn1X509.KeyUsage.CrlSign },
            { "encipherOnly", Asn1X509.KeyUsage.EncipherOnly },
            { "decipherOnly", Asn1X509.KeyUsage.DecipherOnly },
        };

        private static readonly Dictionary<string, int> NetscapeCertTypeBits = new Dictionary<string, int>
        {
            { "client", NetscapeCertType.SslClient },
            { "server", NetscapeCertType.SslServer },
            { "email", NetscapeCertType.Smime },
            { "objsign", NetscapeCertType.ObjectSigning },
            { "sslCA", NetscapeCertType.SslCA },
            { "emailCA", NetscapeCertType.SmimeCA },
            { "objCA", NetscapeCertType.ObjectSigningCA },
        };

        private static readonly Dictionary<string, DerObjectIdentifier> ExtendedKeyUsages = new Dictionary<string, DerObjectIdentifier>
        {
            { "serverAuth", new DerObjectIdentifier("1.3.6.1.5.5.7.3.1") },
            { "clientAuth", new DerObjectIdentifier("1.3.6.1.5.5.7.3.2") },
            { "msSGC", new DerObjectIdentifier("1.3.6.1.4.1.311.10.3.3") },
            { "nsSGC", new DerObjectIdentifier("2.16.840.1.113730.4.1") },
        };

        public string Name { get; private set; }
        public bool IsCritical { get; private set; }
        public string Value { get; private set; }

        public X509V3ExtensionValue(string name, bool critical, string value)
        {
            Name = name;
            IsCritical = critical;
            Value = value;
        }

        /// <summary>
        /// Builds the extensions; values given under one name more than once join into one extension.
        /// </summary>
        internal static BcX509Extensions ToBcExtensions(IEnumerable<X509V3ExtensionValue> extensions)
        {
            var generator = new Asn1X509.X509ExtensionsGenerator();
            foreach (var group in extensions.GroupBy(e => e.Name))
            {
                string value = string.Join(",", group.Select(e => e.Value));
                generator.AddExtension(GetOid(group.Key), group.Any(e => e.IsCritical), Encode(group.Key, value));
            }
            return generator.Generate();
        }

        private static DerObjectIdentifier GetOid(string name)
        {
            switch (name)
            {
                case "basicConstraints": return BcX509Extensions.BasicConstraints;
                case "keyUsage": return BcX509Extensions.KeyUsage;
                case "extendedKeyUsage": return BcX509Extensions.ExtendedKeyUsage;
                case "subjectAltName": return BcX509Extensions.SubjectAlternativeName;
                case "nsCertType": return MiscObjectIdentifiers.NetscapeCertType;
                case "nsComment": return MiscObjectIdentifiers.NetscapeCertComment;
                default: throw new NotSupportedException("Unsupported extension " + name);
            }
        }

        private static Asn1Encodable Encode(string name, string value)
        {
            var items = value.Split(',').Select(v => v.Trim()).ToList();
            switch (name)
            {
                case "basicConstraints":
                    bool isCA = items.Contains("CA:true", StringComparer.OrdinalIgnoreCase);
                    string pathLength = items.FirstOrDefault(i => i.StartsWith("pathlen:", StringComparison.OrdinalIgnoreCase));
                    return isCA && pathLength != null
                        ? new Asn1X509.BasicConstraints(int.Parse(pathLength.Substring("pathlen:".Length)))
                        : new Asn1X509.BasicConstraints(isCA);
                case "keyUsage":
                    return new Asn1X509.KeyUsage(items.Aggregate(0, (bits, i) => bits | KeyUsageBits[i]));
                case "extendedKeyUsage":
                    return new Asn1X509.ExtendedKeyUsage(items.Select(i => ExtendedKeyUsages[i]));
                case "subjectAltName":
                    // Only IP: entries are recognised; every other entry loses its first four
                    // characters and becomes a DNS name, so "email:a@b" would give the DNS name
                    // "il:a@b". OpenSSL's subjectAltName syntax makes email:, URI: and the other
                    // prefixes into their own name types.
                    return new Asn1X509.GeneralNames(items.Select(i => i.StartsWith("IP:")
                        ? new Asn1X509.GeneralName(Asn1X509.GeneralName.IPAddress, i.Substring(3))
                        : new Asn1X509.GeneralName(Asn1X509.GeneralName.DnsName, i.Substring(4))).ToArray());
                case "nsCertType":
                    return new NetscapeCertType(items.Aggregate(0, (bits, i) => bits | NetscapeCertTypeBits[i]));
                default:
                    return new DerIA5String(value);
            }
        }
    }

    /// <summary>
    /// An X.509 certificate, read from PEM or DER.
    /// </summary>
    public class X509Certificate
    {
        internal BcX509Certificate Certificate { get; private set; }

        public X509Certificate(BIO bio)
            : this(new X509CertificateParser().ReadCertificate(bio.ReadBytes()))
        {
        }

        internal X509Certificate(BcX509Certificate certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentException("No certificate found");
            }
            Certificate = certificate;
        }

        /// <summary>
        /// Writes the certificate as PEM.
        /// </summary>
        public void Write(BIO bio)
        {
            bio.Write(PemEncoding.Encode(Certificate));
        }

        public void Write_DER(BIO bio)
        {
            bio.Write(Certificate.GetEncoded());
        }
    }

    /// <summary>
    /// A PKCS#10 certificate signing request: made from a subject, a public key and extensions, then
    /// signed; or read from PEM.
    /// </summary>
    public class X509Request
    {
        private readonly X509Name _subject;
        private readonly CryptoKey _key;
        private readonly List<X509V3ExtensionValue> _extensions;
        private Pkcs10CertificationRequest _request;

        /// <summary>
        /// The version argument is not kept in this stub, and the request BouncyCastle builds
        /// always has version 0, whereas OpenSSL.NET sets the given version on the request.
        /// </summary>
        public X509Request(int version, X509Name subject, CryptoKey key, IEnumerable<X509V3ExtensionValue> extensions)
        {
            _subject = subject;
            _key = key;
            _extensions = extensions.ToList();
        }

        /// <summary>
        /// A request read here has no subject, key or extensions, so Sign cannot re-sign it in this
        /// stub. OpenSSL signs any loaded request.
        /// </summary>
        public X509Request(BIO bio)
        {
            _request = (Pkcs10CertificationRequest)new PemReader(new StreamReader(new MemoryStream(bio.ReadBytes()))).ReadObject();
        }

        internal Pkcs10CertificationRequest Request { get { return _request; } }

        public void Sign(CryptoKey key, MessageDigest digest)
        {
            var extensionRequest = new AttributePkcs(PkcsObjectIdentifiers.Pkcs9AtExtensionRequest,
                new DerSet(X509V3ExtensionValue.ToBcExtensions(_extensions)));
            _request = new Pkcs10CertificationRequest(digest.Name + "WITHRSA", _subject.ToBcName(), _key.PublicKey,
                new DerSet(extensionRequest), key.PrivateKey);
        }

        /// <summary>
        /// True when the request is signed with the private key of the given key pair.
        /// </summary>
        public bool Verify(CryptoKey key)
        {
            return _request != null && _request.Verify(key.PublicKey);
        }

        /// <summary>
        /// Writes the signed request as PEM.
        /// </summary>
        public void Write(BIO bio)
        {
            bio.Write(PemEncoding.Encode(_request));
        }
    }

    /// <summary>
    /// A certificate authority: its certificate, its key pair and the file its serial numbers come from.
    /// </summary>
    public class X509CertificateAuthority
    {
        private readonly CryptoKey _key;
        private readonly FileSerialNumber _serialNumber;

        public X509Certificate Certificate { get; private set; }

        public X509CertificateAuthority(X509Certificate caCertificate, CryptoKey caKey, FileSerialNumber serialNumber)
        {
            Certificate = caCertificate;
            _key = caKey;
            _serialNumber = serialNumber;
        }

        /// <summary>
        /// Makes a CA whose certificate the key signs itself, valid from start for the given time.
        /// </summary>
        public static X509CertificateAuthority SelfSigned(FileSerialNumber serialNumber, CryptoKey key, MessageDigest digest,
            X509Name subject, DateTime start, TimeSpan validity, IEnumerable<X509V3ExtensionValue> extensions)
        {
            var generator = new X509V3CertificateGenerator();
            generator.SetSubjectDN(subject.ToBcName());
            generator.SetIssuerDN(subject.ToBcName());
            generator.SetPublicKey(key.PublicKey);
            AddExtensions(generator, X509V3ExtensionValue.ToBcExtensions(extensions));
            var certificate = Issue(generator, serialNumber, start, start + validity, key, digest);
            return new X509CertificateAuthority(certificate, key, serialNumber);
        }

        /// <summary>
        /// Issues a certificate for the request's subject and public key, signed by this CA. Extensions
        /// from an OpenSSL configuration file (configFile, section) are not supported: both must be null.
        /// With copyRequestExtensions the extensions the request asks for go into the certificate.
        /// </summary>
        public X509Certificate ProcessRequest(X509Request request, DateTime startTime, DateTime endTime,
            string configFile, string section, MessageDigest digest, bool copyRequestExtensions)
        {
            if (configFile != null || section != null)
            {
                throw new NotSupportedException("Extensions from a configuration file are not supported");
            }
            var generator = new X509V3CertificateGenerator();
            generator.SetSubjectDN(request.Request.GetCertificationRequestInfo().Subject);
            generator.SetIssuerDN(Certificate.Certificate.SubjectDN);
            generator.SetPublicKey(request.Request.GetPublicKey());
            var requestedExtensions = request.Request.GetRequestedExtensions();
            if (copyRequestExtensions && requestedExtensions != null)
            {
                AddExtensions(generator, requestedExtensions);
            }
            return Issue(generator, _serialNumber, startTime, endTime, _key, digest);
        }

        private static void AddExtensions(X509V3CertificateGenerator generator, BcX509Extensions extensions)
        {
            foreach (DerObjectIdentifier oid in extensions.ExtensionOids)
            {
                var extension = extensions.GetExtension(oid);
                generator.AddExtension(oid, extension.IsCritical, extension.GetParsedValue());
            }
        }

        private static X509Certificate Issue(X509V3CertificateGenerator generator, FileSerialNumber serialNumber,
            DateTime start, DateTime end, CryptoKey signingKey, MessageDigest digest)
        {
            generator.SetSerialNumber(serialNumber.Next());
            generator.SetNotBefore(start.ToUniversalTime());
            generator.SetNotAfter(end.ToUniversalTime());
            return new X509Certificate(generator.Generate(new Asn1SignatureFactory(digest.Name + "WITHRSA", signingKey.PrivateKey)));
        }
    }

    /// <summary>
    /// Serial numbers kept in a file as hex text, as OpenSSL's "serial" file: each certificate issued
    /// takes the next number and writes it back.
    /// </summary>
    public class FileSerialNumber
    {
        private readonly string _filename;

        public FileSerialNumber(string filename)
        {
            _filename = filename;
        }

        internal BigInteger Next()
        {
            string text = File.Exists(_filename) ? File.ReadAllText(_filename).Trim() : "";
            var serial = (text.Length == 0 ? BigInteger.Zero : new BigInteger(text, 16)).Add(BigInteger.One);
            File.WriteAllText(_filename, serial.ToString(16).ToUpperInvariant().PadLeft(8, '0'));
            return serial;
        }
    }

    /// <summary>
    /// A PKCS#12 file: the private key with its certificate and the CA chain, protected by a password.
    /// </summary>
    public class PKCS12
    {
        private readonly string _password;
        private readonly CryptoKey _key;
        private readonly X509Certificate _certificate;
        private readonly OpenSSL.Core.Stack<X509Certificate> _caCertificates;

        public PKCS12(string password, CryptoKey key, X509Certificate certificate, OpenSSL.Core.Stack<X509Certificate> caCertificates)
        {
            _password = password;
            _key = key;
            _certificate = certificate;
            _caCertificates = caCertificates;
        }

        public void Write(BIO bio)
        {
            var store = new Pkcs12StoreBuilder()
                .SetKeyAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc)
                .SetCertAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc)
                .Build();
            var chain = new[] { _certificate }.Concat(_caCertificates.Where(c => !c.Certificate.Equals(_certificate.Certificate)))
                .Select(c => new X509CertificateEntry(c.Certificate)).ToArray();
            store.SetKeyEntry("1", new AsymmetricKeyEntry(_key.PrivateKey), chain);
            using (var data = new MemoryStream())
            {
                store.Save(data, _password.ToCharArray(), new SecureRandom());
                bio.Write(data.ToArray());
            }
        }
    }
}
