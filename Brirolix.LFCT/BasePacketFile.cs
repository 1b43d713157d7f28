/*
 * Base of every file reader of the converter. A reader is built on one LFCTData, asked through
 * Recognize whether it understands the file, then driven by Convert: Convert reopens the file,
 * reads the header, passes it to the _convertHeader delegate a derived class installs, then
 * streams each sample through _convertSamples or the reader's overrides and writes the result with
 * the FileWriter held in the writer field. Derived classes share state with this base through
 * protected fields: the converted _header and _samples, the open reader and the sample period. The
 * constructor's isText fixes whether ReopenFile opens a TextReader or a BinaryReader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Brirolix.Endor.DataStorage.Common;
using Brirolix.LFCT.CpdToCpw;
using Brirolix.LFCT.ServicesPA;

namespace Brirolix.LFCT
{
    /// <summary>
    /// A file reader of the converter: each derived class recognises its own file versions and
    /// supplies the conversions; Convert writes the output that the conversion type asks for.
    /// </summary>
    public abstract class BasePacketFile
    {
        /// <summary>
        /// Nanoseconds per second; dividing a nanosecond value by it gives seconds, so a period of
        /// 1000000 ns becomes 0.001 s.
        /// </summary>
        public const double Sec2Nano = 1e9;

        /// <summary>
        /// Numbers and dates are parsed and written with this culture, so the decimal point is '.'
        /// and dates are read day first whatever the machine's culture is.
        /// </summary>
        public static readonly CultureInfo UkCulture = new CultureInfo("en-GB");

        protected delegate void ConvertHeaderHandler(object header, LFCConversionOptions conversionOptions);

        /// <summary>
        /// Convert sets the count to 1 before each sample; the handler may set it to 0 so the
        /// sample is not written.
        /// </summary>
        protected delegate void ConvertSamplesHandler(object samples, ref int count, LFCConversionOptions conversionOptions);

        /// <summary>
        /// Fixed at construction from LFCTData; Convert switches on it, so a combination of several
        /// flags falls into the default TIE branch.
        /// </summary>
        protected readonly LFCTConversionType conversionType;
        protected ConvertHeaderHandler _convertHeader;
        protected ConvertSamplesHandler _convertSamples;
        /// <summary>
        /// The header Convert writes on the ToNewer paths; _convertHeader, ApplyHeaderIfTargetType
        /// or a derived readHeader set it, and GetConvertedHeader returns it.
        /// </summary>
        protected BaseFileHeader _header;
        /// <summary>
        /// The converted form of the current sample, overwritten for each input sample before
        /// Convert writes it.
        /// </summary>
        protected BaseFileSamples _samples;
        protected List<CpdError> _errors = new List<CpdError>();
        protected string _versionName;
        protected bool _isLatestVersion;
        protected long _clockLong;
        /// <summary>
        /// Sample period in nanoseconds, the period of a TIE list written by CpdToCpw.
        /// </summary>
        protected decimal _internalSamplePeriod;
        /// <summary>
        /// Assigned only inside Convert's using block; SaveSamples and SaveTie write through this
        /// field, so they work only while Convert runs.
        /// </summary>
        protected FileWriter writer;
        protected TextReader _reader;
        protected BinaryReader _binaryReader;

        private readonly string _fileName;
        private readonly bool _isText;
        /// <summary>
        /// Lines before the first sample of a text file: the header and the lines AfterHeader skips.
        /// </summary>
        private int _linesBeforeSamples;

        /// <summary>
        /// No file is opened here; isText only chooses the reader ReopenFile creates and the header
        /// path readHeader takes.
        /// </summary>
        protected BasePacketFile(LFCTData data, bool isText = false)
        {
            _fileName = data.FileName;
            conversionType = data.ConversionType;
            _isText = isText;
        }

        /// <summary>
        /// Flags of the conversions this reader accepts; LFCTConverter turns ToNewest into ToNewer
        /// before testing them, so the default covers both.
        /// </summary>
        public virtual LFCTConversionType SupportedConversionTypes
        {
            get { return LFCTConversionType.ToNewer; }
        }

        public bool ContainsTieData { get; protected set; }

        public bool IsLatestVersion
        {
            get { return _isLatestVersion; }
        }

        protected Type TypeOfHeader { get; set; }

        public abstract bool Recognize(LFCConversionOptions conversionOptions);

        public virtual Type GetLatestVersionType()
        {
            return null;
        }

        protected virtual string GetTargetVersion()
        {
            return string.Empty;
        }

        public virtual string MeasureName()
        {
            return Path.GetFileNameWithoutExtension(_fileName);
        }

        /// <summary>
        /// SaveTie and the CpdToCpw path call this; readers with TIE data override it, and the
        /// default throws NotSupportedException.
        /// </summary>
        public virtual CpwTieSampleArray GetTie(ref int count)
        {
            throw new NotSupportedException(GetType().Name + " holds no TIE data");
        }

        public virtual BaseFileHeader ConvertToBinaryHeader()
        {
            throw new NotSupportedException(GetType().Name + " has no binary format");
        }

        public virtual BaseFileSamples ConvertToBinarySamples(object samples, ref int count)
        {
            throw new NotSupportedException(GetType().Name + " has no binary format");
        }

        /// <summary>
        /// One Services PA record of a sample; count 0 skips the sample.
        /// </summary>
        public virtual ServicesPASample_V1 ConvertToServicesSample(object samples, ref int count)
        {
            throw new NotSupportedException(GetType().Name + " has no Services PA format");
        }

        protected virtual void SaveBeforeSamples()
        {
        }

        public BaseFileHeader GetConvertedHeader()
        {
            return _header;
        }

        /// <summary>
        /// Sets the header type and, where the latest version is a header class, the samples
        /// array type that it names.
        /// </summary>
        protected void SetSourceTypes(Type headerType)
        {
            TypeOfHeader = headerType;
            var latest = GetLatestVersionType();
            if (latest != null && typeof(BaseFileHeader).IsAssignableFrom(latest))
            {
                // A throwaway instance of the latest header is created only to ask for its samples
                // array type, so both types need a public parameterless constructor for
                // Activator.CreateInstance.
                var latestHeader = (BaseFileHeader)Activator.CreateInstance(latest);
                _samples = (BaseFileSamples)Activator.CreateInstance(latestHeader.GetSamplesArrayType());
            }
        }

        protected bool ApplyHeaderIfTargetType(Type currType, object header)
        {
            // When currType isn't the latest version this returns false and leaves _header as it
            // was.
            if (currType != GetLatestVersionType())
                return false;
            _header = (BaseFileHeader)header;
            return true;
        }

        protected bool ApplyStringSamplesIfTargetType(Type currType, object samples)
        {
            if (currType != GetLatestVersionType())
                return false;
            _samples = new StringSamples { Samples = (string)samples };
            return true;
        }

        protected void ThrowIncorrectTargetTypeException(Type currType)
        {
            throw new DataRecordArrayConversionException(string.Format("{0} can't be converted to {1}", currType.Name, GetLatestVersionType()));
        }

        protected void ReopenFile()
        {
            // Closing first makes every call restart reading at the start of the file; Convert,
            // ReadSamples and CpwTie_File.Recognize rely on this.
            CloseFiles();
            if (_isText)
                _reader = new StreamReader(_fileName);
            else
                _binaryReader = new BinaryReader(File.OpenRead(_fileName));
        }

        protected void CloseFiles()
        {
            if (_reader != null)
                _reader.Dispose();
            if (_binaryReader != null)
                _binaryReader.Dispose();
            // Nulling the fields makes a second CloseFiles call do nothing.
            _reader = null;
            _binaryReader = null;
        }

        /// <summary>
        /// Reads the header of TypeOfHeader from the start of the file: a struct from a binary
        /// file, or from a text file every line up to the first one that starts with a number.
        /// </summary>
        protected virtual object readHeader()
        {
            int size;
            if (!_isText)
                return _binaryReader.ReadStruct(TypeOfHeader, out size);

            var header = (CsvBaseHeader)Activator.CreateInstance(TypeOfHeader);
            _linesBeforeSamples = 0;
            string line;
            double number;
            // A line counts as data when its first comma-separated field parses as a number:
            // "0.001,12.5" ends the header, "#Title: run" does not. Each header line goes to
            // RecognizeLine and is counted.
            while ((line = _reader.ReadLine()) != null &&
                   !double.TryParse(line.Split(',')[0], NumberStyles.Float, UkCulture, out number))
            {
                header.RecognizeLine(_reader, line);
                _linesBeforeSamples++;
            }
            // The first data line, or null if the file has none, goes to AfterHeader, and its
            // return adds lines to skip: with 3 header lines and a return of 1, ReadSamples skips
            // 4 lines.
            _linesBeforeSamples += header.AfterHeader(_reader, line);
            return header;
        }

        /// <summary>
        /// The samples that follow the header: the data lines of a text file.
        /// </summary>
        protected virtual IEnumerable<object> ReadSamples()
        {
            // Reopening restarts reading from the top, and the skip count comes from readHeader,
            // so readHeader must have run first; empty lines are dropped.
            ReopenFile();
            for (int i = 0; i < _linesBeforeSamples; i++)
                _reader.ReadLine();
            string line;
            while ((line = _reader.ReadLine()) != null)
            {
                if (line.Length > 0)
                    yield return line;
            }
        }

        public static long ConvertDateToEpoch(string date, bool throwOnError = false)
        {
            DateTime time;
            if (!DateTime.TryParse(date, UkCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
            {
                if (throwOnError)
                    throw new FormatException("Unreadable date: " + date);
                return 0;
            }
            // Whole seconds since the Unix epoch in UTC, with the fraction cut off by the cast; an
            // unreadable date gives 0 unless throwOnError is set.
            return (long)(time - DateTime.UnixEpoch).TotalSeconds;
        }

        protected static bool CompareArray(byte[] first, byte[] second)
        {
            // Compares element by element, so arrays of different lengths are unequal.
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Writes the recognised file, converted as the conversion type asks, to targetFileName.
        /// </summary>
        internal void Convert(string targetFileName, LFCConversionOptions conversionOptions)
        {
            // The file is reopened here because Recognize may have left it closed.
            ReopenFile();
            var header = readHeader();
            // With no handler installed, the header paths write _header as it already stands.
            if (_convertHeader != null)
                _convertHeader(header, conversionOptions);

            using (writer = new FileWriter(targetFileName))
            {
                int count;
                switch (conversionType)
                {
                    case LFCTConversionType.ToNewer:
                    case LFCTConversionType.ToNewest:
                        // ToNewer and ToNewest write the header, then any extra lines from
                        // SaveBeforeSamples, then one text line for each kept sample, read from
                        // _samples as StringSamples.
                        GetConvertedHeader().SaveHeader(writer);
                        SaveBeforeSamples();
                        foreach (var samples in ReadSamples())
                        {
                            count = 1;
                            _convertSamples(samples, ref count, conversionOptions);
                            if (count > 0)
                                writer.WriteLine("{0}", ((StringSamples)_samples).Samples);
                        }
                        break;

                    case LFCTConversionType.CpdToCpw:
                        // The period written is whatever _internalSamplePeriod holds after the
                        // header conversion; for each kept sample GetTie then supplies its TIE
                        // records and their count.
                        new CpwTie_header { SamplePeriod = _internalSamplePeriod, MeasurementName = MeasureName() }.SaveHeader(writer);
                        foreach (var samples in ReadSamples())
                        {
                            count = 1;
                            _convertSamples(samples, ref count, conversionOptions);
                            if (count > 0)
                                SaveSamples(GetTie(ref count), count);
                        }
                        break;

                    case LFCTConversionType.CpdToRaw:
                        ConvertToBinaryHeader().SaveHeader(writer);
                        foreach (var samples in ReadSamples())
                        {
                            count = 1;
                            _convertSamples(samples, ref count, conversionOptions);
                            // The converted _samples, not the raw line, go to
                            // ConvertToBinarySamples, which may change count before the write.
                            var binarySamples = ConvertToBinarySamples(_samples, ref count);
                            if (count > 0)
                                SaveSamples(binarySamples, count);
                        }
                        break;

                    case LFCTConversionType.NtpClientToServices:
                    case LFCTConversionType.NtpServerToServices:
                    case LFCTConversionType.WiresharkToServices:
                        // Services PA output is one text title line followed by packed binary
                        // records; _convertSamples isn't called on this path.
                        writer.WriteLine("Services PA {0}", GetTargetVersion());
                        foreach (var samples in ReadSamples())
                        {
                            count = 1;
                            var record = ConvertToServicesSample(samples, ref count);
                            if (count > 0)
                                writer.WriteStruct(record);
                        }
                        break;

                    default:
                        // The TieList conversions reach this branch; SaveTie reads the samples
                        // with GetTie from the position where readHeader stopped.
                        SaveTie(conversionOptions);
                        break;
                }
            }
            CloseFiles();
        }

        private void SaveSamples(BaseFileSamples samples, int count)
        {
            // Writes the first count records of the array as packed structs, in array order.
            var records = samples.GetSamples();
            for (int i = 0; i < count; i++)
                writer.WriteStruct(records.GetValue(i));
        }

        /// <summary>
        /// Writes the TIE list as CSV or CPD: sample i stands at (i + 1) sample periods, and the
        /// P-X target rounds each TIE to the nearest 5 ns.
        /// </summary>
        private void SaveTie(LFCConversionOptions conversionOptions)
        {
            var header = (CpwTie_header)_header;
            int count = 0;
            // count starts at 0, and GetTie sets it to the number of samples it returns.
            var tie = GetTie(ref count).Samples;
            bool cpd = conversionType == LFCTConversionType.TieListToCpd ||
                       conversionType == LFCTConversionType.TieListToCpdSync ||
                       conversionType == LFCTConversionType.TieListToCpdDelay;
            string messageType = null;
            if (conversionType == LFCTConversionType.TieListToCsvSync || conversionType == LFCTConversionType.TieListToCpdSync)
                messageType = LFCPtpMessageType.Sync.ToString();
            if (conversionType == LFCTConversionType.TieListToCsvDelay || conversionType == LFCTConversionType.TieListToCpdDelay)
                messageType = LFCPtpMessageType.DelayRequest.ToString();

            var nano = (decimal)Sec2Nano;
            if (cpd)
            {
                writer.WriteLine("#Title: {0}", header.MeasurementName);
                // The header period is in nanoseconds, so 1000000 is written as 0.001.
                writer.WriteLine("#SamplePeriod: {0}", header.SamplePeriod / nano);
                writer.WriteLine("#Type: TIE");
                writer.WriteLine("#MsgId: {0}", messageType ?? "TIE");
            }
            else
            {
                writer.WriteLine(messageType == null ? "Time (s),TIE (ns)" : "Time (s),TIE (ns),Message Type");
            }

            for (int i = 0; i < count; i++)
            {
                var value = tie[i].Timestamp;
                if (conversionOptions.ConversionTarget == LFCConversionTarget.TiePx)
                    value = Math.Round(value / 5) * 5;
                // Sample i stands at (i + 1) periods, so with a 1000000 ns period the first line
                // has the time 0.001 s.
                var time = (i + 1) * header.SamplePeriod / nano;
                if (cpd)
                    writer.WriteLine("{0},{1}", time, (decimal)value / nano);
                else
                    writer.WriteLine(messageType == null ? "{0},{1}" : "{0},{1},{2}", time, value, messageType);
            }
        }
    }
}
