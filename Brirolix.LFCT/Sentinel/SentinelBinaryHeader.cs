/*
 * Parses and writes the text header that comes before the binary samples of a measurement file.
 * LoadHeader reads the first 64 KiB as UTF-16 and takes the text up to the first newline as the
 * header. It seeks the reader to the byte after that newline. If the text is XML, it fills the
 * public fields from the FileDescription tree: version, measurement name and type, channel, sample
 * layout, and PTP, Ethernet and OTA settings. MeasurementType is chosen from the cleaned
 * measurement name, and it decides which sample and sample-array types GetSampleType and
 * GetSamplesArrayType report. SaveHeader writes a reduced XML header in the same encoding and
 * newline-terminated form, so LoadHeader can find its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using Brirolix.LFCT.Sentinel.Enums;

namespace Brirolix.LFCT.Sentinel
{
    /// <summary>
    /// Represents a Brirolix Sentinel binary header.
    /// </summary>
    public class SentinelBinaryHeader : BaseFileHeader
    {
        /// <summary>
        /// Unix time of start.
        /// </summary>
        public long StartDateTime;

        /// <summary>
        /// Sample period in nanoseconds
        /// </summary>
        public double SamplePeriod;

        /// <summary>
        /// Header size in bytes
        /// </summary>
        public int HeaderSize;

        /// <summary>
        /// Channel
        /// </summary>
        public string Channel;

        /// <summary>
        /// Time error flag
        /// </summary>
        public bool IsTimeError;

        /// <summary>
        /// Endianess of the samples
        /// </summary>
        public SentinelEndianesses Endiness;

        /// <summary>
        /// Order of the sample fields
        /// </summary>
        public SentinelFieldsOrders FieldsOrder;

        // ptp announce message information available in the file header - only populated if the PtpAnnouncePresent flag is true
        public string ClockIdentity;
        /// <summary>
        /// Parsed with UInt16.Parse from the ScaledLogVariance entry of the channel's ptp_announce
        /// attribute. The sibling fields take their own same-named entries, and UtcCurrentOffset is
        /// read from UTCCurrentOffset.
        /// </summary>
        public ushort ScaledLogVariance;
        public byte Priority1;
        public byte Priority2;
        public short UtcCurrentOffset;
        public ushort StepsRemoved;
        public byte TimeSource;

        /// <summary>
        /// Measurement name
        /// </summary>
        public string MeasurementName = string.Empty;

        /// <summary>
        /// System serial number
        /// </summary>
        public string SerialNumber = string.Empty;

        /// <summary>
        /// Version
        /// </summary>
        public string Version = string.Empty;

        /// <summary>
        /// Frequency reference
        /// </summary>
        public string FrequencyRef = string.Empty;

        /// <summary>
        /// Ethernet interface
        /// </summary>
        public string EthInterface = string.Empty;

        /// <summary>
        /// Calibration date
        /// </summary>
        public string LastCalibrationDate = string.Empty;

        /// <summary>
        /// Master address
        /// </summary>
        public string MasterAddress = string.Empty;

        /// <summary>
        /// Slave address
        /// </summary>
        public string SlaveAddress = string.Empty;

        /// <summary>
        /// Domain
        /// </summary>
        public string Domain = string.Empty;

        /// <summary>
        /// Sync rate
        /// </summary>
        public int PtpSyncRate = 0;

        /// <summary>
        /// Delay Req rate
        /// </summary>
        public int PtpDelayRequestRate = 0;

        /// <summary>
        /// Ptp Two Step
        /// </summary>
        public bool PtpIsTwoStep = false;

        /// <summary>
        /// Stack mode
        /// </summary>
        public string StackMode = string.Empty;

        /// <summary>
        /// Protocol level
        /// </summary>
        public string ProtocolLevel = string.Empty;

        /// <summary>
        /// Transparent Clock mode
        /// </summary>
        public TransparentState TransparentModeState = TransparentState.None;

        /// <summary>
        /// VlanId
        /// </summary>
        public string VlanId = string.Empty;

        /// <summary>
        /// InitialEsmc
        /// </summary>
        public string InitialEsmc = string.Empty;

        /// <summary>
        /// CableCompensation
        /// </summary>
        public string CableCompensation = string.Empty;

        /// <summary>
        /// PpsConverterUsed
        /// </summary>
        public string PpsConverterUsed = string.Empty;

        /// <summary>
        /// Starts as "V1" and is overwritten by the Application node's Version attribute during an
        /// XML load. It becomes empty if that node or attribute is absent. GetVersion returns it
        /// and SaveHeader writes it back.
        /// </summary>
        private string _version = "V1";

        /// <summary>
        /// Instrument Name
        /// </summary>
        public string InstrumentName = "Sentinel";

        /// <summary>
        /// Total number of samples
        /// </summary>
        public int NumberOfSamples = -1;

        /// <summary>
        /// Divide CF by two flag for the PDV sample values
        /// </summary>
        public bool DividedCFby2 = false;

        /// <summary>
        /// flag for if the binary file has the ptp announce message info in the file header (true) or not (false)
        /// </summary>
        public bool PtpAnnouncePresent = false;

        // ptp announce message information available in the file header - only populated if the PtpAnnouncePresent flag is true
        public byte ClockClass = 0;
        /// <summary>
        /// Like ClockClass, this is set only when the announce entry ANNOUNCE is Active. It is
        /// parsed with Byte.Parse, so its text must be 0 to 255.
        /// </summary>
        public byte ClockAccuracy = 0; 

        /// <summary>
        /// Gets the measurement type.
        /// </summary>
        /// <value>
        /// The measurement type.
        /// </value>
        public SentinelMeasurmentType MeasurementType { get; private set; }

        /// <summary>
        /// Reset to Cabled at the start of every LoadHeader. Only DetectMeasurmentType switches it
        /// to OverTheAir, and only for the OTA absolute time error name.
        /// </summary>
        public SentinelAcquisitionMethod AcquisitionMethod { get; private set; }

        /// <summary>
        /// Gets the OTA configuration info.
        /// </summary>
        /// <value>
        /// The OTA info.
        /// </value>
        public LFCT.Sentinel.SupportingObjects.OtaTestConfigInfo OtaTestConfigInfo { get; private set; }

        /// <summary>
        /// Gets the format version.
        /// </summary>
        /// <returns>Format version</returns>
        public override string GetVersion()
        {
            return _version;
        }

        /// <summary>
        /// Gets the samples arrays type.
        /// </summary>
        /// <returns>Array type.</returns>
        public override Type GetSamplesArrayType()
        {
            // TIE and ONEPPS share the plain Timestamp/Value sample layout. MeasurementType is
            // only assigned in LoadHeader, so the result reflects the last loaded header.
            switch (MeasurementType)
            {
                case SentinelMeasurmentType.TIE:
                case SentinelMeasurmentType.ONEPPS:
                    return typeof(SentinelSampleArray);
                case SentinelMeasurmentType.PDV:
                    return typeof(SentinelSamplePdvArray);
                case SentinelMeasurmentType.ESMC:
                    return typeof(SentinelSampleEsmcArray);
                default:
                    throw new NotSupportedException(string.Format("Sentinel measurementtype '{0}' is not supported", MeasurementType));
            }
        }

        public override Type GetSampleType()
        {
            switch (MeasurementType)
            {
                case SentinelMeasurmentType.TIE:
                case SentinelMeasurmentType.ONEPPS:
                    return typeof(SentinelBinarySample);
                case SentinelMeasurmentType.PDV:
                    return typeof(SentinelBinaryPdvSample);
                case SentinelMeasurmentType.ESMC:
                    return typeof(SentinelBinaryEsmcSample);
                default:
                    throw new NotSupportedException(string.Format("Sentinel measurementtype '{0}' is not supported", MeasurementType));
            }
        }

        /// <summary>
        /// Loads the header.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        /// <returns>True if the header was sucessfully loaded.</returns>
        public bool LoadHeader(BinaryReader reader)
        {
            // Becomes true only once the Data node is found. Later parse failures set it back to
            // false without stopping the load, so the fields after a failure are still filled in.
            bool success = false;

            // The header has to end within the first 0x10000 bytes, that is 32768 UTF-16
            // characters, because only this one read is scanned for its newline.
            var tempBuffer = new byte[0x10000];
            int bytesRead = reader.Read(tempBuffer, 0, tempBuffer.Length);

            // A fresh OTA object and the Cabled default on every call keep values from an earlier
            // load out of this one.
            OtaTestConfigInfo = new SupportingObjects.OtaTestConfigInfo();

            AcquisitionMethod = SentinelAcquisitionMethod.Cabled;

            // An empty stream returns false, with HeaderSize still 0 and the reader not moved
            // back.
            if (bytesRead > 0)
            {
                //we need to be sure that no access beyound the buffer size
                var chars = System.Text.Encoding.Unicode.GetChars(tempBuffer).TakeWhile(c => c != 0x0A).ToArray();

                // The size includes the newline, at two bytes per character. For example, a
                // 100-character header plus its newline gives (100 + 1) * 2 = 202 bytes.
                HeaderSize = (chars.Length + 1) * sizeof(char);

                // Seeking from the start puts the reader on the first byte after the newline. This
                // undoes the over-read of the 64 KiB buffer, so sample reading starts in the right
                // place.
                reader.BaseStream.Seek(HeaderSize, SeekOrigin.Begin);

                var headerText = new String(chars);

                // Fallback start time, in whole seconds since the Unix epoch. It is used when the
                // Data node's Time attribute is missing or cannot be parsed.
                StartDateTime = (long)(DateTime.Now - DateTime.UnixEpoch).TotalSeconds;

                // Non-XML header text leaves success false. Only HeaderSize, the stream position
                // and the fallback start time are set.
                if (headerText.StartsWith("<?xml version"))
                {
                    XmlDocument doc;

                    try
                    {
                        doc = new XmlDocument();
                        doc.LoadXml(headerText);
                    }
                    catch // to many reasons to bother with cathing exceptions
                    {
                        // Malformed XML returns false, but HeaderSize and the stream position have
                        // already been set by then.
                        return false;
                    }

                    var nodeApplication = doc.SelectSingleNode("/FileDescription/Application");
                    _version = GetXmlAttribute(nodeApplication, "Version");

                    // System
                    var systemNode = doc.SelectSingleNode("/FileDescription/Settings/identity");
                    SerialNumber = GetXmlAttribute(systemNode, "serial_number");

                    // Measurements
                    var measureNode = doc.SelectSingleNode("/FileDescription/Settings/measure");

                    if (measureNode != null)
                    {
                        var transparantModeNode = measureNode.SelectSingleNode("transparent_mode");
                        // GetXmlAttribute returns an empty string rather than null, so the
                        // lowercase call needs no null check. An empty value skips the switch and
                        // leaves TransparentModeState at None.
                        string tmVal = GetXmlAttribute(transparantModeNode, "state").ToLowerInvariant();

                        if (!string.IsNullOrEmpty(tmVal))
                        {
                            switch (tmVal)
                            {
                                case "off":
                                    TransparentModeState = TransparentState.Off;
                                    break;

                                case "ntp":
                                    TransparentModeState = TransparentState.Ntp;
                                    break;

                                case "ptp":
                                    TransparentModeState = TransparentState.Ptp;
                                    break;

                                default:
                                    TransparentModeState = TransparentState.None;
                                    break;
                            }
                        }
                    }

                    // When no version was read, the public Version keeps its empty default instead
                    // of taking the empty _version.
                    if (!string.IsNullOrEmpty(_version))
                    {
                        Version = _version;
                    }

                    var nodeData = doc.SelectSingleNode("/FileDescription/Data");

                    // Without a Data node the load fails, and the measurement, channel and sample
                    // fields keep their defaults.
                    if (nodeData == null)
                    {
                        return false;
                    }

                    success = true;

                    try
                    {
                        // DateTime.Parse gives a time of unspecified kind, and subtracting
                        // UnixEpoch ignores kind, so the parsed time is counted as if it were UTC.
                        // A parse failure keeps the current-time fallback.
                        var date = DateTime.Parse(GetXmlAttribute(nodeData, "Time"), BasePacketFile.UkCulture);
                        StartDateTime = (long)(date - DateTime.UnixEpoch).TotalSeconds;
                    }
                    catch // to many reasons to bother with catching exceptions
                    {
                    }

                    MeasurementName = GetXmlAttribute(nodeData, "Function");
                    Channel = GetXmlAttribute(nodeData, "Channel");
                    // When present, MeasDesc replaces the Function value as the measurement name.
                    string measDesc = GetXmlAttribute(nodeData, "MeasDesc");
                    if (!string.IsNullOrEmpty(measDesc))
                    {
                        MeasurementName = measDesc;
                    }

                    // For measurement FWD PDV, if version is 1.15.-20140911 then we need to divide CF by 2
                    // as the mediation corrections 1.15-20140911 and later have been doubled. The name is
                    // tested here, once it is read and before its clean-up strips "PDV".
                    if (!string.IsNullOrEmpty(_version) && MeasurementName.Equals("FWD PDV", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The pattern searches the whole raw header text, not just the version
                        // attribute, for "1.15." followed later by "-20140911". For example,
                        // "1.15.1561-20140911" matches.
                        var versionMatch = Regex.Match(headerText, @"(1\.15)\..*?\-(20140911)");
                        if (versionMatch.Success)
                        {
                            DividedCFby2 = true;
                        }
                    }

                    // Clean-up examples: "1588 PDV Del Req" becomes "Delay Req", and "FWD PDV"
                    // becomes "FWD", which DetectMeasurmentType then maps to PDV.
                    MeasurementName = MeasurementName.Replace("1588", "").Replace("PDV", "").Replace("Del Req", "Delay Req").Trim();

                    // Detection can rewrite MeasurementName in the OTA case. It must therefore run
                    // before the "1pps" check below, which picks a one-second sample period.
                    MeasurementType = DetectMeasurmentType(MeasurementName);

                    // All three attributes share one try block. A bad Endianess value therefore
                    // also skips FieldsOrder and Samples, which keep their defaults.
                    try
                    {
                        string attributeValue = GetXmlAttribute(nodeData, "Endianess");

                        if (!string.IsNullOrEmpty(attributeValue))
                        {
                            // Enum.Parse is case-sensitive here and accepts either a member name
                            // or a numeric string.
                            Endiness = (SentinelEndianesses)Enum.Parse(typeof(SentinelEndianesses), attributeValue);
                        }

                        attributeValue = GetXmlAttribute(nodeData, "FieldsOrder");

                        if (!string.IsNullOrEmpty(attributeValue))
                        {
                            FieldsOrder = (SentinelFieldsOrders)Enum.Parse(typeof(SentinelFieldsOrders), attributeValue);
                        }

                        attributeValue = GetXmlAttribute(nodeData, "Samples");
                        if (!string.IsNullOrEmpty(attributeValue))
                        {
                            NumberOfSamples = int.Parse(attributeValue);
                        }
                    }
                    catch
                    {
                        success = false;
                    }

                    // Only PDV and ONEPPS measurements get a SamplePeriod. TIE and ESMC headers
                    // leave it at 0.
                    if (MeasurementType == SentinelMeasurmentType.PDV
                        || MeasurementType == SentinelMeasurmentType.ONEPPS)
                    {
                        try
                        {
                            if (MeasurementName.ToLowerInvariant().Contains("1pps"))
                            {
                                // Names containing "1pps" get a fixed period of one second,
                                // Sec2Nano nanoseconds, without reading any attribute.
                                SamplePeriod = BasePacketFile.Sec2Nano;
                            }
                            else
                            {
                                var strSamplePeriod = GetXmlAttribute(nodeData, "SamplePeriod");
                                if (!string.IsNullOrEmpty(strSamplePeriod))
                                {
                                    // The SamplePeriod attribute holds seconds. It is parsed with
                                    // UkCulture and scaled to nanoseconds.
                                    SamplePeriod = double.Parse(strSamplePeriod, BasePacketFile.UkCulture) * BasePacketFile.Sec2Nano;
                                }
                                else
                                {
                                    // With no SamplePeriod attribute, the period is measured from
                                    // the first two samples. The position is saved so the stream
                                    // can be rewound after this peek.
                                    var pos = reader.BaseStream.Position;
                                    var arr = new SentinelBinarySample[2];
                                    // Each sample is read as two 8-byte fields, so the peek covers
                                    // the first 32 bytes after the header.
                                    arr[0].Timestamp = ReadDouble(reader);
                                    arr[0].Value = ReadDouble(reader);
                                    arr[1].Timestamp = ReadDouble(reader);
                                    arr[1].Value = ReadDouble(reader);

                                    // With ValueFirst, the time is in the second field, which was
                                    // read into Value, so it is copied over Timestamp.
                                    if (FieldsOrder == SentinelFieldsOrders.ValueFirst)
                                    {
                                        arr[0].Timestamp = arr[0].Value;
                                        arr[1].Timestamp = arr[1].Value;
                                    }

                                    // Example: timestamps of 10.0 and 10.5 seconds give a period
                                    // of 0.5 * Sec2Nano nanoseconds.
                                    SamplePeriod = (arr[1].Timestamp - arr[0].Timestamp) * BasePacketFile.Sec2Nano;

                                    success = true;
                                    // Rewinding to the saved position means the two peeked samples
                                    // are not skipped by later reads.
                                    reader.BaseStream.Seek(pos, SeekOrigin.Begin);
                                }
                            }
                        }
                        catch
                        {
                            success = false;
                        }
                    }
                    if (measureNode != null)
                    {
                        // Channel letters A to F map to indexes 0 to 5, and digits 1 and 2 map to
                        // 6 and 7. For example, channel "C" gives 'C' - 'A' = 2, which selects the
                        // ch2 node. An empty channel uses ch0.
                        int channelIndex = 0;
                        if (!string.IsNullOrEmpty(Channel))
                        {
                            switch (Channel[0])
                            {
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    channelIndex = Channel[0] - 'A';
                                    break;

                                case '1':
                                    channelIndex = 6;
                                    break;

                                case '2':
                                    channelIndex = 7;
                                    break;

                                default:
                                    // An unknown first character throws FileLoadException. It is
                                    // not caught here, so it leaves LoadHeader.
                                    throw new FileLoadException(string.Format("Unrecognised channnel {0}", Channel[0]));
                            }
                        }

                        // A missing channel node gives null. GetXmlAttribute and the ?. lookups
                        // below turn that into empty values.
                        var channelNode = measureNode.SelectSingleNode(String.Format("ch{0}", channelIndex));
                        InitialEsmc = GetXmlAttribute(channelNode, "synce_esmc");
                        CableCompensation = GetXmlAttribute(channelNode, "cable_compensation");
                        PpsConverterUsed = GetXmlAttribute(channelNode, "pps_converter_used");

                        // Measurements
                        var transparantModeNode = measureNode.SelectSingleNode("transparent_mode"); 
                        // With no transparent_mode state, IsTimeError stays false and none of the
                        // PTP or Ethernet settings are read.
                        if (TransparentModeState != TransparentState.None)
                        {
                            if (TransparentModeState == TransparentState.Off)
                            {
                                // In the Off state the channel's own ptp_synce settings apply: the
                                // ntp child for names containing NTP, otherwise the ptp child.
                                var ptpSynceNode = MeasurementName.ToUpper().Contains("NTP")
                                    ? channelNode?.SelectSingleNode("ptp_synce/ntp")
                                    : channelNode?.SelectSingleNode("ptp_synce/ptp");

                                var tmVal = GetXmlAttribute(ptpSynceNode, "normalize_delays").ToLowerInvariant();
                                // The data is flagged as time error when delay normalisation is
                                // switched off.
                                IsTimeError = tmVal.Equals("off");

                                // Domain, stack, rate, announce and Ethernet settings are read for
                                // PTP measurements only.
                                if (!MeasurementName.ToUpper().Contains("NTP"))
                                {
                                    Domain = GetXmlAttribute(ptpSynceNode, "domain");
                                    StackMode = GetXmlAttribute(ptpSynceNode, "stack_mode");

                                    // The comparison is exact and case-sensitive, so only the
                                    // value "Unicast" causes master_ip to be read.
                                    if (StackMode == "Unicast")
                                    {
                                        MasterAddress = GetXmlAttribute(ptpSynceNode, "master_ip");
                                    }

                                    ProtocolLevel = GetXmlAttribute(ptpSynceNode, "protocol_level");
                                    // Any value other than "0" counts as two-step, including the
                                    // empty string of a missing attribute.
                                    PtpIsTwoStep = GetXmlAttribute(channelNode, "ptp_is_two_step_mode") != "0";

                                    var ptpSyncRate = GetXmlAttribute(channelNode, "ptp_sync_rate");
                                    if (!string.IsNullOrEmpty(ptpSyncRate))
                                    {
                                        // This int.Parse is outside any try block, so a
                                        // non-numeric rate throws out of LoadHeader.
                                        PtpSyncRate = int.Parse(ptpSyncRate);
                                    }

                                    var pDelayRequestRate = GetXmlAttribute(channelNode, "ptp_delay_request_rate");
                                    if (!string.IsNullOrEmpty(pDelayRequestRate))
                                    {
                                        PtpDelayRequestRate = int.Parse(pDelayRequestRate);
                                    }

                                    // ptp announce message information
                                    string ptp_announce_string = GetXmlAttribute(channelNode, "ptp_announce");
                                    PtpAnnouncePresent = !string.IsNullOrEmpty(ptp_announce_string);
                                    if (PtpAnnouncePresent == true)
                                    {
                                        // The attribute is a comma-separated list of key:value
                                        // entries, with spaces removed. For example, "ANNOUNCE:
                                        // Active, ClockClass: 6" gives keys ANNOUNCE and
                                        // ClockClass with values Active and 6.
                                        List<string> ptpAnnounceConfigList = ptp_announce_string.Split(',').ToList();
                                        // Each entry needs a colon and each key must be unique, or
                                        // the selectors or ToDictionary throw. Only the text
                                        // between the first and second colon is kept as the value.
                                        Dictionary<string, string> ptpAnnounceConfigListInfo = ptpAnnounceConfigList.ToDictionary(x => x.Split(':')[0].Replace(" ", string.Empty), x => x.Split(':')[1].Replace(" ", string.Empty));

                                        // A non-empty attribute counts only when its ANNOUNCE
                                        // entry is Active. A missing ANNOUNCE key, or a missing
                                        // key read below, throws KeyNotFoundException.
                                        PtpAnnouncePresent = ptpAnnounceConfigListInfo["ANNOUNCE"] == "Active";
                                        if (PtpAnnouncePresent == true)
                                        {
                                            ClockIdentity = ptpAnnounceConfigListInfo["ClockIdentity"];
                                            // Byte.Parse limits these values to 0 to 255, and
                                            // UInt16.Parse below limits its values to 0 to 65535.
                                            // Out-of-range text throws OverflowException.
                                            ClockClass = Byte.Parse(ptpAnnounceConfigListInfo["ClockClass"]);
                                            ClockAccuracy = Byte.Parse(ptpAnnounceConfigListInfo["ClockAccuracy"]);
                                            TimeSource = Byte.Parse(ptpAnnounceConfigListInfo["TimeSource"]);
                                            UtcCurrentOffset = Int16.Parse(ptpAnnounceConfigListInfo["UTCCurrentOffset"]);
                                            Priority1 = Byte.Parse(ptpAnnounceConfigListInfo["Priority1"]);
                                            Priority2 = Byte.Parse(ptpAnnounceConfigListInfo["Priority2"]);
                                            StepsRemoved = UInt16.Parse(ptpAnnounceConfigListInfo["StepsRemoved"]);
                                            ScaledLogVariance = UInt16.Parse(ptpAnnounceConfigListInfo["ScaledLogVariance"]);
                                        }
                                    }

                                    var ethernetNode = channelNode?.SelectSingleNode("ptp_synce/ethernet");
                                    SlaveAddress = GetXmlAttribute(ethernetNode, "ip_address");

                                    var vlanEnabled = GetXmlAttribute(ethernetNode, "vlan_enabled");

                                    // A missing vlan_enabled attribute reads as empty, which is
                                    // not "off". So vlan_id is still read, and it may be empty.
                                    if (vlanEnabled.ToLower() != "off")
                                    {
                                        VlanId = GetXmlAttribute(ethernetNode, "vlan_id");
                                    }
                                }
                            }
                            else
                            {
                                // In the Ntp and Ptp states, normalize_delays is read from the
                                // transparent_mode node itself instead of the channel settings.
                                var tmVal = GetXmlAttribute(
                                    transparantModeNode,
                                    "normalize_delays").ToLowerInvariant();
                                IsTimeError = tmVal.Equals("off");
                            }
                        }

                        var contextNode = measureNode.SelectSingleNode("context");
                        var freqRef = GetXmlAttribute(contextNode, "reference_used");
                        if (!string.IsNullOrEmpty(freqRef))
                        {
                            // Replace works on substrings, so "Int" becomes "Internal - Rb" and
                            // "Ext" becomes "External" wherever they appear in the value.
                            FrequencyRef = freqRef.Replace("Int", "Internal - Rb").Replace("Ext", "External");
                        }
                        var ethIntf = GetXmlAttribute(channelNode, "ethernet_interface");
                        if (!string.IsNullOrEmpty(ethIntf))
                        {
                            // Drops a trailing space followed by four dot-separated digit groups,
                            // such as an IPv4 address, keeping the interface name before it.
                            EthInterface = Regex.Replace(ethIntf, @" ([0-9]*\.){3}[0-9]*$", string.Empty);
                        }

                        // InitialiseFromXml returns at once for a null channel node. That leaves
                        // the empty OTA info created at the start of the load.
                        OtaTestConfigInfo.InitialiseFromXml(channelNode);
                    }

                    // Instrument information
                    var instrInfoNode = doc.SelectSingleNode("/FileDescription/Settings/timebase");

                    if (instrInfoNode != null)
                    {
                        // The calibration date is kept as the raw attribute text and is not
                        // parsed.
                        var calDate = GetXmlAttribute(instrInfoNode, "calibdate");

                        if (!string.IsNullOrEmpty(calDate))
                        {
                            LastCalibrationDate = calDate;
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Saves the header.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public override void SaveHeader(FileWriter writer)
        {
            // Inverse of the load conversion: the StartDateTime seconds are added to the Unix
            // epoch.
            var date = DateTime.UnixEpoch.AddSeconds(StartDateTime);

            // The template carries only Time, Function, MeasDesc, Channel, the version and the
            // transparent state. Reloading it leaves Samples, Endianess, FieldsOrder and the PTP
            // and OTA settings at their defaults. Function receives the MeasurementType name, but
            // MeasDesc overrides it on load, so MeasurementName survives the round trip.
            // normalize_delays is always written as off, and a reload reads it back only in the
            // Ntp and Ptp states.
            var header = string.Format(
                "<?xml version=\"1.0\" ?><FileDescription><Application Name=\"WanderView for STA-61\" Version=\"{4}\" /><Instrument Type=\"Sentinel\" IDN = \"Brirolix, Sentinel, 185016, 1.13.1561-20130816\" /><Data Date=\"\" Time=\"{0}\" MeasMode=\"\" Function=\"{1}\" MeasDesc=\"{2}\"  Channel=\"{3}\" /><Settings> <measure><transparent_mode state=\"{5}\" normalize_delays=\"off\" /></measure></Settings></FileDescription>\n",
                date.ToString(BasePacketFile.UkCulture),
                MeasurementType,
                MeasurementName,
                Channel,
                _version,
                TransparentModeState);
            // Encoding.Unicode.GetBytes writes UTF-16 little-endian with no byte-order mark,
            // matching the decoding in LoadHeader. The template's trailing \n is the terminator
            // that LoadHeader scans for.
            writer.Write(System.Text.Encoding.Unicode.GetBytes(header));
        }

        /// <summary>
        /// A null node, a null attribute collection and a missing attribute all give an empty
        /// string. Callers can therefore chain string calls and test the result with IsNullOrEmpty.
        /// </summary>
        private string GetXmlAttribute(XmlNode node, string attributeName)
        {
            if (node == null)
                return string.Empty;

            var attrColl = node.Attributes;

            if (attrColl == null)
                return string.Empty;

            var attr = attrColl[attributeName];
            if (attr == null)
                return string.Empty;

            return attr.Value;
        }

        private double ReadDouble(BinaryReader reader)
        {
            int size;
            // Reads eight bytes as a long through ReadStruct and reinterprets the same 64 bits as
            // a double. Any byte-order handling is therefore that of ReadStruct.
            var val = (long)reader.ReadStruct(typeof(long), out size);
            return BitConverter.ToDouble(BitConverter.GetBytes(val), 0);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. A name containing both TIE and
        /// 1PPS is TIE, and a name matching nothing falls through to PDV.
        /// </summary>
        private SentinelMeasurmentType DetectMeasurmentType(string measurementName)
        {
            // A null or empty name counts as TIE.
            if (string.IsNullOrEmpty(measurementName))
            {
                return SentinelMeasurmentType.TIE;
            }

            var measurementNameUpper = measurementName.ToUpperInvariant();

            if (measurementNameUpper.Contains("TIE"))
            {
                return SentinelMeasurmentType.TIE;
            }

            if (measurementNameUpper.Contains("1PPS"))
            {
                return SentinelMeasurmentType.ONEPPS;
            }

            // Besides choosing the type, this case renames the measurement and marks it
            // over-the-air. The later "1pps" check in LoadHeader then gives it a one-second
            // period.
            if (measurementNameUpper.Contains("OTA TIME ERROR ABSOLUTE"))
            {
                MeasurementName = "1PPS Time Error Absolute";
                AcquisitionMethod = SentinelAcquisitionMethod.OverTheAir;

                return SentinelMeasurmentType.ONEPPS;
            }

            // SSM must be the whole name, while ESMC may appear anywhere in it.
            if (measurementNameUpper == "SSM" || measurementNameUpper.Contains("ESMC"))
            {
                return SentinelMeasurmentType.ESMC;
            }

            return SentinelMeasurmentType.PDV;
        }
    }
}
