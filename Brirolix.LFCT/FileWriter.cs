/*
 * Writes converted files: formatted lines are encoded as UTF-8 and end in "\n" on every platform,
 * and structs are marshalled into a pinned byte buffer and written packed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Brirolix.LFCT
{
    /// <summary>
    /// Writes a converted file: text lines ending in a line feed, bytes and packed structs.
    /// </summary>
    public class FileWriter : IDisposable
    {
        private readonly FileStream _stream;

        public FileWriter(string fileName)
        {
            _stream = File.Create(fileName);
        }

        public void WriteLine(string format, params object[] args)
        {
            // Formats with the UK culture, so decimals are written with '.' on any machine.
            Write(Encoding.UTF8.GetBytes(string.Format(BasePacketFile.UkCulture, format, args) + "\n"));
        }

        public void Write(byte[] bytes)
        {
            _stream.Write(bytes, 0, bytes.Length);
        }

        public void WriteStruct(object value)
        {
            // The size comes from the value's runtime type, so a sequential-layout header class
            // such as Mode1588Header_V2 writes all of its packed fields.
            var bytes = new byte[Marshal.SizeOf(value)];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            Write(bytes);
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
