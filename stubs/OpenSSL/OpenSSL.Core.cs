// Stand-in for the OpenSSL.NET library (namespace OpenSSL.Core): the members VASASslCertHelper calls.
// A BIO is a byte stream over a file or over memory; BigNumber and Stack<T> are plain managed values.
using System;
using System.IO;
using System.Text;

namespace OpenSSL.Core
{
    /// <summary>
    /// Basic input/output: a file opened with an fopen-style mode ("r", "w"), or a memory
    /// buffer holding the given bytes or text.
    /// </summary>
    public class BIO : IDisposable
    {
        public enum CloseOption
        {
            NoClose,
            Close
        }

        private readonly Stream _stream;
        private CloseOption _closeOption = CloseOption.Close;

        public BIO(byte[] data)
        {
            _stream = new MemoryStream(data, false);
        }

        public BIO(string data)
            : this(Encoding.ASCII.GetBytes(data))
        {
        }

        private BIO(Stream stream)
        {
            _stream = stream;
        }

        public static BIO File(string filename, string mode)
        {
            if (mode.StartsWith("w"))
            {
                return new BIO(new FileStream(filename, FileMode.Create, FileAccess.Write));
            }
            return new BIO(new FileStream(filename, FileMode.Open, FileAccess.Read));
        }

        public void Write(string text)
        {
            Write(Encoding.ASCII.GetBytes(text));
        }

        internal void Write(byte[] data)
        {
            _stream.Write(data, 0, data.Length);
            _stream.Flush();
        }

        /// <summary>
        /// Reads what is left of the stream.
        /// </summary>
        internal byte[] ReadBytes()
        {
            using (var buffer = new MemoryStream())
            {
                _stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Close (the default) closes the underlying file when the BIO is disposed.
        /// </summary>
        public void SetClose(CloseOption option)
        {
            _closeOption = option;
        }

        public void Dispose()
        {
            _stream.Flush();
            if (_closeOption == CloseOption.Close)
            {
                _stream.Dispose();
            }
        }
    }

    /// <summary>
    /// An arbitrary-precision integer.
    /// </summary>
    public class BigNumber
    {
        internal Org.BouncyCastle.Math.BigInteger Value { get; private set; }

        public static implicit operator BigNumber(int value)
        {
            return new BigNumber { Value = Org.BouncyCastle.Math.BigInteger.ValueOf(value) };
        }
    }

    /// <summary>
    /// An ordered collection, as an OpenSSL STACK_OF(T).
    /// </summary>
    public class Stack<T> : System.Collections.Generic.List<T>
    {
    }

    /// <summary>
    /// PEM text of a key, certificate or request.
    /// </summary>
    internal static class PemEncoding
    {
        public static string Encode(object value)
        {
            var text = new StringWriter();
            var pemWriter = new Org.BouncyCastle.OpenSsl.PemWriter(text);
            pemWriter.WriteObject(value);
            pemWriter.Writer.Flush();
            return text.ToString();
        }
    }
}
