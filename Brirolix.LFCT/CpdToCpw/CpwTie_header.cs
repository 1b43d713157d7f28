using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Brirolix.LFCT.CpdToCpw
{
    /// <summary>
    /// Header of a TIE list file: the line "CPW TIE V1,sample period in ns,measurement name".
    /// </summary>
    public class CpwTie_header : BaseFileHeader
    {
        private const string Title = "CPW TIE V1";

        public decimal SamplePeriod;
        public string MeasurementName;

        public override Type GetSamplesArrayType()
        {
            return typeof(CpwTieSampleArray);
        }

        public override void SaveHeader(FileWriter writer)
        {
            writer.WriteLine("{0},{1:0.#########},{2}", Title, SamplePeriod, MeasurementName);
        }

        /// <summary>
        /// Reads the header line; false when the file doesn't start with one.
        /// </summary>
        public bool LoadHeader(BinaryReader reader)
        {
            var line = new List<byte>();
            int b;
            while ((b = reader.BaseStream.ReadByte()) >= 0 && b != '\n')
                line.Add((byte)b);

            var fields = Encoding.UTF8.GetString(line.ToArray()).Split(new[] { ',' }, 3);
            if (fields.Length < 3 || fields[0] != Title ||
                !decimal.TryParse(fields[1], NumberStyles.Float, BasePacketFile.UkCulture, out SamplePeriod))
                return false;
            MeasurementName = fields[2];
            return true;
        }
    }
}
