/*
 * Collects header fields from the '#'-keyed lines of a CSV measurement file, one line at a time
 * through RecognizeLine. After the header, it fills in what the file left out. Detection needs a
 * #Title line and is cancelled for good by any #MetricType line. AfterHeader derives a missing
 * sample period from the first two data lines and turns a zero multiplier into 1.
 */
using System;
using System.Globalization;
using System.IO;

namespace Brirolix.LFCT.Sentinel
{
    public class SentinelTieHeader_Csv : CsvBaseHeader
    {
        public long StartDateTime;
        public string Title;
        public string MeasurementName = "PDV";
        public string Type = "PDV";
        public double Frequency;
        public double Multiplier;
        public string Channel;
        public string InstrumentName = "Sentinel";
        /// <summary>
        /// Once any line carries #MetricType this stays true, and detection stays off for the rest
        /// of the header.
        /// </summary>
        private bool _isNotSentinelCsv = false;

        public bool IsTie
        {
            get
            {
                return MeasurementName.ToUpperInvariant().Contains("TIE") ||
                       MeasurementName.ToUpperInvariant().Contains("1PPS");
            }
        }

        public bool IsTimeError
        {
            get
            {
                return Type.ToUpperInvariant().Contains("TIMEERROR");
            }
        }

        public override void RecognizeLine(TextReader reader, string s)
        {
            var str = string.Empty;
            _isNotSentinelCsv = _isNotSentinelCsv || GetAttribute(s, "#MetricType", ref str);
            IsDetected &= !_isNotSentinelCsv;

            if (!IsDetected)
            {
                // Detection is retried on each line until a #Title line sets it.
                IsDetected = GetAttribute(s, "#Title", ref str);
                IsDetected &= !_isNotSentinelCsv;
                Title = str;
            }

            if (GetAttribute(s, "#Start", ref str))
            {
                StartDateTime = BasePacketFile.ConvertDateToEpoch(str);
            }

            GetAttribute(s, "#Frequency", ref Frequency);
            GetAttribute(s, "#Multiplier", ref Multiplier);
            GetAttribute(s, "#SamplePeriod", ref SamplePeriod);
            // #Type fills both Type and MeasurementName. A #MeasDesc on the same line then
            // replaces the name, using the same clean-up as the binary header.
            GetAttribute(s, "#Type", ref Type); 
            GetAttribute(s, "#Type", ref MeasurementName);

            var measDesc = string.Empty;
            GetAttribute(s, "#MeasDesc", ref measDesc);

            if (!string.IsNullOrEmpty(measDesc))
            {
                MeasurementName = measDesc.Replace("1588", "").Replace("PDV", "").Replace("Del Req", "Delay Req").Trim();
            }

            GetAttribute(s, "#Channel", ref Channel);
        }

        /// <summary>
        /// Handles any post-processing operations on this header class.
        /// </summary>
        /// <param name="reader">TextReader object opened on the file.</param>
        /// <param name="s">Last line of text read from the file.</param>
        /// <returns>Returns the number of lines to skip, to skip any after header data.</returns>
        public override int AfterHeader(TextReader reader, string s)
        {
            // some sample files don't have sampleperiod header, so we have to calculate it
            int skipMultipleOfSamples = 0;
            // Runs only when no #SamplePeriod was given. Here s is the first data line, and the
            // next line is read so the difference of their first columns can be taken.
            if (s != null && SamplePeriodDouble.Equals(0.0))
            {
                var val = parseSample(s, 0);

                skipMultipleOfSamples = this.IsTie ? 1 : 0;

                s = reader.ReadLine();

                if (s!= null)
                {
                    var val2 = this.parseSample(s, 0);
                    // The difference is rounded to a whole number of Sec2Nano units before going
                    // back to seconds. For example, first columns 0.0 and 0.0625 give "0.0625".
                    SamplePeriod = (Math.Round((val2 - val) * BasePacketFile.Sec2Nano, 0) / BasePacketFile.Sec2Nano).ToString(BasePacketFile.UkCulture);
                }
            }

            // set multiplier to 1 if there is no multiplier in the csv file
            if (Multiplier.Equals(0.0))
            {
                // A zero multiplier would make the sample conversion divide by zero, so it
                // defaults to 1.
                Multiplier = 1.0;
            }

            return skipMultipleOfSamples;
        }

        private double parseSample(string line, int idx)
        {
            // A null line or an unparsable first field gives 0.0.
            if (line == null) return 0;
            var splitLine = line.Split(',');
            double retVal;
            if (!Double.TryParse(splitLine[idx], NumberStyles.Float, BasePacketFile.UkCulture, out retVal))
            {
                return 0.0;
            }

            return retVal;            
        }

    }
}
