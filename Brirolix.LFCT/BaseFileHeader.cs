using System;
using System.Runtime.InteropServices;

namespace Brirolix.LFCT
{
    /// <summary>
    /// The header of a file format. A binary header is a class with a packed sequential layout,
    /// so by default it saves itself field by field, as Marshal lays it out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public abstract class BaseFileHeader
    {
        public virtual string GetVersion()
        {
            return string.Empty;
        }

        public virtual void SaveHeader(FileWriter writer)
        {
            writer.WriteStruct(this);
        }

        public virtual Type GetSamplesArrayType()
        {
            return typeof(StringSamples);
        }

        public virtual Type GetSampleType()
        {
            return null;
        }
    }
}
