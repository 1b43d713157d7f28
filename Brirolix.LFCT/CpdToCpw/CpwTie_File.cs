/*
 * Reader of TIE list files: Recognize checks that the first line is a valid CpwTie_header, and
 * Convert, through the TieList branch, writes the samples GetTie reads after that line.
 */
using System.Collections.Generic;
using System.IO;

namespace Brirolix.LFCT.CpdToCpw
{
    /// <summary>
    /// Reads a TIE list file (CpwTie_header, then one little-endian double a sample) for the
    /// TieList conversions.
    /// </summary>
    public class CpwTie_File : BasePacketFile
    {
        public CpwTie_File(LFCTData data)
            : base(data)
        {
            // Marks this reader as one that holds TIE data, which GetTie supplies.
            ContainsTieData = true;
        }

        public override LFCTConversionType SupportedConversionTypes
        {
            get
            {
                return LFCTConversionType.TieListToCsv | LFCTConversionType.TieListToCsvSync | LFCTConversionType.TieListToCsvDelay |
                       LFCTConversionType.TieListToCpd | LFCTConversionType.TieListToCpdSync | LFCTConversionType.TieListToCpdDelay;
            }
        }

        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            ReopenFile();
            // Recognize opens and closes the file itself, so Convert reopens it and reads from the
            // start.
            bool recognized = readHeader() != null;
            CloseFiles();
            return recognized;
        }

        protected override object readHeader()
        {
            var header = new CpwTie_header();
            _header = header;
            // _header is set even when the line is invalid; only the return value tells whether it
            // matched.
            return header.LoadHeader(_binaryReader) ? header : null;
        }

        /// <summary>
        /// Returns every sample after the header; count is their number.
        /// </summary>
        public override CpwTieSampleArray GetTie(ref int count)
        {
            var samples = new List<CpwTieSample>();
            int size;
            // Reads fixed 8-byte records up to the end of the stream; a trailing piece shorter
            // than a record makes ReadStruct throw.
            while (_binaryReader.BaseStream.Position < _binaryReader.BaseStream.Length)
                samples.Add((CpwTieSample)_binaryReader.ReadStruct(typeof(CpwTieSample), out size));
            count = samples.Count;
            return new CpwTieSampleArray { Samples = samples.ToArray() };
        }
    }
}
