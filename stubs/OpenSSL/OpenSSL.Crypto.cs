// Stand-in for the OpenSSL.NET library (namespace OpenSSL.Crypto): the members VASASslCertHelper calls.
// Keys are generated, encrypted and written as PEM by the BouncyCastle.Cryptography package.
using System;
using System.IO;
using System.Linq;
using OpenSSL.Core;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace OpenSSL.Crypto
{
    /// <summary>
    /// An RSA key pair.
    /// </summary>
    public class RSA
    {
        internal AsymmetricCipherKeyPair KeyPair { get; private set; }

        /// <summary>
        /// Generates a key pair of the given size and public exponent. The progress callback is not
        /// reported to. Mono's https listener encodes a private exponent or CRT value that has a leading
        /// zero byte wrongly and then resets every handshake, so such a key pair is generated anew.
        /// </summary>
        public void GenerateKeys(int bits, BigNumber e, Func<int, int, object, int> callback, object arg)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new RsaKeyGenerationParameters(e.Value, new SecureRandom(), bits, 100));
            do
            {
                KeyPair = generator.GenerateKeyPair();
            }
            while (!HasFullLengthValues((RsaPrivateCrtKeyParameters)KeyPair.Private, bits));
        }

        private static bool HasFullLengthValues(RsaPrivateCrtKeyParameters key, int bits)
        {
            return key.Exponent.BitLength > bits - 8
                && new[] { key.DP, key.DQ, key.QInv }.All(value => value.BitLength > bits / 2 - 8);
        }
    }

    /// <summary>
    /// A key pair (or a public key alone) used to sign and verify.
    /// </summary>
    public class CryptoKey
    {
        internal AsymmetricKeyParameter PublicKey { get; private set; }
        internal AsymmetricKeyParameter PrivateKey { get; private set; }

        public CryptoKey(RSA rsa)
            : this(rsa.KeyPair.Public, rsa.KeyPair.Private)
        {
        }

        internal CryptoKey(AsymmetricKeyParameter publicKey, AsymmetricKeyParameter privateKey)
        {
            PublicKey = publicKey;
            PrivateKey = privateKey;
        }

        /// <summary>
        /// Writes the private key as traditional PEM, encrypted with the cipher and password.
        /// </summary>
        public void WritePrivateKey(BIO bio, Cipher cipher, string password)
        {
            bio.Write(PemEncoding.Encode(new MiscPemGenerator(PrivateKey, cipher.Name, password.ToCharArray(), new SecureRandom())));
        }

        /// <summary>
        /// Reads a PEM private key, decrypting it with the password when it is encrypted.
        /// </summary>
        public static CryptoKey FromPrivateKey(BIO bio, string password)
        {
            var pemReader = new PemReader(new StreamReader(new MemoryStream(bio.ReadBytes())), new Password(password));
            var keyPair = (AsymmetricCipherKeyPair)pemReader.ReadObject();
            return new CryptoKey(keyPair.Public, keyPair.Private);
        }

        private class Password : IPasswordFinder
        {
            private readonly string _password;

            public Password(string password)
            {
                _password = password;
            }

            public char[] GetPassword()
            {
                return _password.ToCharArray();
            }
        }
    }

    /// <summary>
    /// A symmetric cipher, by its OpenSSL name.
    /// </summary>
    public class Cipher
    {
        public static readonly Cipher AES_128_CBC = new Cipher("AES-128-CBC");

        internal string Name { get; private set; }

        private Cipher(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A message digest, by the name the signature algorithms use. DSS1 is SHA-1.
    /// </summary>
    public class MessageDigest
    {
        public static readonly MessageDigest SHA1 = new MessageDigest("SHA1");
        public static readonly MessageDigest SHA256 = new MessageDigest("SHA256");
        public static readonly MessageDigest DSS1 = new MessageDigest("SHA1");

        internal string Name { get; private set; }

        private MessageDigest(string name)
        {
            Name = name;
        }
    }
}
