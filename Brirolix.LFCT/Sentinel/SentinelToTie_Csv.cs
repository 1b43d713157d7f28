/*
 * Reads Sentinel CSV files and turns each data line into one TIE or PDV sample. Recognize accepts
 * a file only when the header is detected and its kind fits the requested conversion: TIE data for
 * CpdToCpw, anything else for CpdToRaw. During conversion, the header callback stores the header,
 * multiplier and sample period, and the sample callback then uses them. ConvertToBinaryHeader
 * later replaces the stored header with a SentinelBinaryHeader built from it.
 */
using System;
using System.Globalization;
using Brirolix.LFCT.CpdToCpw;
using Brirolix.LFCT.Sentinel.Enums;

namespace Brirolix.LFCT.Sentinel
{
    public class SentinelToTie_Csv : BasePacketCsvFile
    {
        /// <summary>
        /// Divisor applied to every sample value. It comes from the header's Multiplier, which
        /// AfterHeader never leaves at 0.
        /// </summary>
        private double _multiplier = 1.0;

        public SentinelToTie_Csv(LFCTData data)
            : base(data)
        {
            ContainsTieData = true;
        }

        /// <summary>
        /// Gets the supported conversion types.
        /// </summary>
        /// <value>
        /// The supported conversion types.
        /// </value>
        public override LFCTConversionType SupportedConversionTypes
        {
            get { return LFCTConversionType.ToNewer | LFCTConversionType.CpdToCpw | LFCTConversionType.CpdToRaw; }
        }

        /// <summary>
        /// Returns the latest version type.
        /// </summary>
        /// <returns>Latest version type.</returns>
        public override Type GetLatestVersionType()
        {
            return typeof(CpwTie_header);
        }

        private void TrySetSourceType(Type type)
        {
            // Sets the CPW header and sample converters before SetSourceTypes, so they are in
            // place when Recognize reads the header.
            _convertHeader = this.ConvertHeaderToCpw;
            _convertSamples = this.ConvertSamplesToCpw;

            SetSourceTypes(type);
        }

        /// <summary>
        /// Returns true if this file is Sentinel Csv file.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            this.ReopenFile();

            TrySetSourceType(typeof(SentinelTieHeader_Csv));

            var header = (SentinelTieHeader_Csv)this.readHeader();

            this.ContainsTieData = header.IsTie;

            // A PDV file is rejected for CpdToCpw, and a TIE file for CpdToRaw, even when the
            // header is detected.
            if (header.IsDetected && ((conversionType == LFCTConversionType.CpdToCpw && header.IsTie) ||
                                      (conversionType == LFCTConversionType.CpdToRaw && !header.IsTie)))
            {
                _isLatestVersion = true;
                _versionName = "Sentinel Csv";

                this.CloseFiles();
                return true;
            }

            this.CloseFiles();
            return false;
        }

        private void ConvertHeaderToCpw(object h, LFCConversionOptions conversionOptions)
        {
            var header = (SentinelTieHeader_Csv)h;
            _header = header;
            _multiplier = header.Multiplier;
            // SamplePeriodDouble is in seconds. It is scaled to nanoseconds using decimal
            // arithmetic.
            this._internalSamplePeriod = (decimal)header.SamplePeriodDouble * (decimal)Sec2Nano;
        }

        private void ConvertSamplesToCpw(object s, ref int count, LFCConversionOptions conversionOptions)
        {
            // For PDV data the sample buffer is replaced by a SentinelSamplePdvArray on the first
            // call and reused afterwards.
            if (!this.ContainsTieData && !(this._samples is SentinelSamplePdvArray))
            {
                this._samples = new SentinelSamplePdvArray();
            }

            // Each line needs at least two comma-separated fields: column 0 is the time and column
            // 1 is the value.
            string[] samples = ((string)s).Split(',');

            var clock = (ulong)this.increasedClock();

            double val;
            if (Double.TryParse(samples[1].Trim(), NumberStyles.Float, UkCulture, out val))
            {
                // by convention an absolute time of 0 signifies a bogus data point in CPD/W,
                // so ignore
                double ts;
                if (Double.TryParse(samples[0].Trim(), NumberStyles.Float, UkCulture, out ts))
                {
                    if (ts.Equals(0.0))
                    {
                        // Setting count to 0 reports no sample for this line.
                        count = 0;
                        return;
                    }
                }

                // TIE values are divided by the multiplier, scaled by Sec2Nano, and stored in the
                // Timestamp field. For example, 0.000002 with multiplier 1 becomes 0.000002 *
                // Sec2Nano. PDV keeps the raw time and divides only the value.
                if (this.ContainsTieData)
                {
                    ((CpwTieSampleArray)_samples).Samples[0].Timestamp = (val / _multiplier) * BasePacketFile.Sec2Nano;
                }
                else
                {
                    ((SentinelSamplePdvArray)_samples).Samples[0].Timestamp = ts;
                    ((SentinelSamplePdvArray)_samples).Samples[0].Value = (val / _multiplier);
                }
            }
            else
            {
                // An unparsable value is logged as an error, stamped one sample period before the
                // clock value taken above.
                this._errors.Add(new CpdError { Timestamp = clock - (ulong)(this.SamplePeriod() * (decimal)Sec2Nano) });
            }
        }

        public override BaseFileHeader ConvertToBinaryHeader()
        {
            var header = (SentinelTieHeader_Csv)this._header;

            // Time error CSV data maps to the Off transparent state, and anything else maps to
            // None.
            var transparent = header.IsTimeError ? TransparentState.Off : TransparentState.None;

            var newHeader = new SentinelBinaryHeader
            {
                StartDateTime = header.StartDateTime,
                MeasurementName = header.MeasurementName,
                Channel = header.Channel,
                IsTimeError = header.IsTimeError,
                TransparentModeState = transparent
            };

            // Replaces the stored CSV header. MeasureName casts _header to SentinelTieHeader_Csv,
            // so it must be called before this.
            this._header = newHeader;

            return _header;
        }

        public override BaseFileSamples ConvertToBinarySamples(object samples, ref int count)
        {
            return _samples;
        }

        public override string MeasureName()
        {
            var header = (SentinelTieHeader_Csv)this._header;
            var name = header.MeasurementName;
            if (string.IsNullOrEmpty(name))
            {
                return base.MeasureName();
            }
  
           return name;
        }

        public override CpwTieSampleArray GetTie(ref int count)
        {
            var samples = _samples as CpwTieSampleArray;
            if (samples != null)
            {
                return samples;
            }

            // PDV conversions hold a SentinelSamplePdvArray, so GetTie throws for them.
            throw new NotSupportedException(String.Format("_samples should be '{0}' type", typeof(CpwTieSampleArray)));
        }

    }
}
