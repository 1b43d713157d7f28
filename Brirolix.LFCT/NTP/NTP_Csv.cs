using System.Globalization;
using System.Linq;
using Brirolix.LFCT.ServicesPA;

namespace Brirolix.LFCT.NTP
{
    /// <summary>
    /// Recognize NTP files that were created on Falcon for flows.
    /// </summary>
    public class NTP_Csv : BasePacketFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NTP_Csv"/> class.
        /// </summary>
        /// <param name="data">Data instance to use.</param>
        public NTP_Csv(LFCTData data) : base(data, true)
        {
        }

        /// <inheritdoc/>
        public override LFCTConversionType SupportedConversionTypes
        {
            get { return LFCTConversionType.ToNewer | LFCTConversionType.NtpClientToServices | LFCTConversionType.NtpServerToServices; }
        }

        /// <inheritdoc/>
        protected override string GetTargetVersion()
        {
            return "V1";
        }

        /// <inheritdoc/>
        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            ReopenFile();

            this.setType(typeof(NTP_Csv_V1));

            // The cast holds only because setType registered NTP_Csv_V1 just above, so that call
            // must stay before readHeader.
            bool fileRecognized = ((NTP_Csv_V1)readHeader()).Recognize();

            if (fileRecognized)
            {
                // The version name and latest flag are set only when the V1 header is recognized.
                this._versionName = NTP_Csv_V1.NtpVersionName;
                this._isLatestVersion = true;

                // Files are closed on both outcomes, so detection leaves nothing open.
                CloseFiles();
                return true;
            }
            else
            {
                CloseFiles();
                return false;
            }
        }

        /// <summary>
        /// One row T1,T2,T3,T4 (seconds, read as decimals so nanoseconds survive) gives the
        /// client's record T4, T4 - T3 (flag 1) or the server's record T2, T2 - T1 (flag 0).
        /// </summary>
        public override ServicesPASample_V1 ConvertToServicesSample(object samples, ref int count)
        {
            var t = ((string)samples).Split(',')
                .Select(v => decimal.Parse(v, NumberStyles.Float, UkCulture) * (decimal)Sec2Nano).ToArray();
            bool client = conversionType == LFCTConversionType.NtpClientToServices;
            var timestamp = client ? t[3] : t[1];
            var delay = client ? t[3] - t[2] : t[1] - t[0];

            return new ServicesPASample_V1
            {
                Timestamp = (ulong)timestamp,
                Value = unchecked((uint)(int)delay),
                Flag = (byte)(client ? 1 : 0)
            };
        }

        private void setType(System.Type type)
        {
            this.SetSourceTypes(type);
        }
    }
}
