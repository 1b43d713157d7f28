/*
 * Reads a packed struct from a binary stream by copying exactly Marshal.SizeOf bytes into a pinned
 * buffer and marshalling them into a new instance.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Brirolix.LFCT
{
    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// Reads a packed struct of the given type, in the machine's (little-endian) byte order.
        /// </summary>
        public static object ReadStruct(this BinaryReader reader, Type type, out int size)
        {
            size = Marshal.SizeOf(type);
            var bytes = reader.ReadBytes(size);
            // A short read at the end of the stream throws instead of marshalling a partly filled
            // buffer.
            if (bytes.Length < size)
                throw new EndOfStreamException(string.Format("{0} needs {1} bytes", type.Name, size));
            // Pinning keeps the buffer's address fixed while PtrToStructure copies from it; the
            // finally releases the pin even if marshalling throws.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
