// Stand-in for the storage server's COM library MiveRelXLib (not to be had here): the Parameters
// object sent with server calls, named values plus named blocks of values (an HA device's "partner1",
// "partner2"). As with the type library's coclass, `new Parameters()` makes a ParametersClass
// (CLSID 3C5F7E64-94D1-4DDD-B0E4-50E9AE42E7C8).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MiveRelXLib
{
    public interface IParameters
    {
        void AppendParam(string name, string value);

        IParameters AppendParams(string name);
    }

    [ComImport, Guid("C8A3A468-CCEA-49BD-8E6A-319BD02D7FD7"), CoClass(typeof(ParametersClass))]
    public interface Parameters : IParameters
    {
    }

    [Guid("3C5F7E64-94D1-4DDD-B0E4-50E9AE42E7C8")]
    public class ParametersClass : Parameters
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly Dictionary<string, ParametersClass> _blocks = new Dictionary<string, ParametersClass>();

        /// <summary>
        /// A name appended again takes the later value.
        /// </summary>
        public void AppendParam(string name, string value)
        {
            _values[name] = value;
        }

        public IParameters AppendParams(string name)
        {
            return _blocks[name] = new ParametersClass();
        }

        /// <summary>
        /// The value of the name (names match exactly, case included), or null.
        /// </summary>
        internal string this[string name]
        {
            get { return _values.TryGetValue(name, out var value) ? value : null; }
        }

        internal ParametersClass Block(string name)
        {
            return _blocks.TryGetValue(name, out var block) ? block : null;
        }
    }
}
