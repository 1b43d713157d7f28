/*
 * Recognizes files in the Raw ToD V1 layout. Recognize reopens the file, reads a RawTodHeader_V1
 * through the base class, and accepts the file only when its magic bytes match and its version
 * field reads "V1" padded with NULs.
 */
using System;
using System.Text;

namespace Brirolix.LFCT.RawToD
{
    public class RawTod : BasePacketFile
    {
        public RawTod(LFCTData data)
            : base(data)
        {
        }

        public override Type GetLatestVersionType()
        {
            return typeof(RawTodHeader_V1);
        }

        /// <summary>
        /// Clears both conversion delegates before setting the source type, so the header is read
        /// with no conversion attached.
        /// </summary>
        private void setType(Type type)
        {
            _convertHeader = null;
            _convertSamples = null;
            SetSourceTypes(type);
        }

        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            bool result;

            var magicNumber = new byte[]
                                   {
                                       0x01,
                                       0x20,
                                       0x22,
                                       0x22
                                   };
            ReopenFile();

            setType(typeof(RawTodHeader_V1));

            var header = (RawTodHeader_V1)readHeader();

            result = CompareArray(magicNumber, header.MagicNumber);

            string version = Encoding.ASCII.GetString(header.Version);

            // All four version bytes are compared, so "V1" must be followed by exactly two NULs.
            // The file is closed on both paths.
            if (result && (version == "V1\0\0"))
            {
                _versionName = "Raw ToD " + version;
                _isLatestVersion = true;

                CloseFiles();
                return true;
            }

            CloseFiles();
            return false;
        }
    }
}
