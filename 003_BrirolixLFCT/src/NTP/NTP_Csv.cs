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
        protected override string GetTargetVersion()
        {
            return "V1";
        }

        /// <inheritdoc/>
        public override bool Recognize(LFCConversionOptions conversionOptions)
        {
            ReopenFile();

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

        private void setType(System.Type type)
        {
            this.SetSourceTypes(type);
        }
    }
}
