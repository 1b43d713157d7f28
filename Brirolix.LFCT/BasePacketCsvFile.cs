namespace Brirolix.LFCT
{
    /// <summary>
    /// A text file whose samples stand one sample period apart, the first at one period.
    /// </summary>
    public abstract class BasePacketCsvFile : BasePacketFile
    {
        private decimal _clock;

        protected BasePacketCsvFile(LFCTData data)
            : base(data, true)
        {
        }

        /// <summary>
        /// The sample period in seconds.
        /// </summary>
        protected decimal SamplePeriod()
        {
            return _internalSamplePeriod / (decimal)Sec2Nano;
        }

        /// <summary>
        /// Advances the clock by one sample period and returns it in nanoseconds.
        /// </summary>
        protected decimal increasedClock()
        {
            _clock += _internalSamplePeriod;
            return _clock;
        }
    }
}
