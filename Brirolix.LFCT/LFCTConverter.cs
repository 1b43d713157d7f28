using System;
using System.Collections.Generic;
using System.IO;
using Brirolix.Endor.DataStorage.Common;
using Brirolix.LFCT.CpdToCpw;
using Brirolix.LFCT.Mode1588;
using Brirolix.LFCT.NTP;
using Brirolix.LFCT.RawToD;
using Brirolix.LFCT.Sentinel;
using Brirolix.LFCT.Wireshark;

namespace Brirolix.LFCT
{
    /// <summary>
    /// Converts each queued file with the first reader that supports the conversion and
    /// recognises the file.
    /// </summary>
    public class LFCTConverter
    {
        private static readonly Func<LFCTData, BasePacketFile>[] Readers =
        {
            d => new Mode1588_Csv(d),
            d => new SentinelToTie_Csv(d),
            d => new NTP_Csv(d),
            d => new RawTod(d),
            d => new CpwTie_File(d),
            d => new Wireshark_Pcap(d)
        };

        private readonly List<LFCTData> _items;

        public LFCTConverter(List<LFCTData> items)
        {
            _items = items;
        }

        /// <summary>
        /// Returns the number of files converted; a file already at its latest version is not
        /// converted by ToNewest.
        /// </summary>
        public int Convert(bool keepBackup, LFCConversionOptions conversionOptions)
        {
            int converted = 0;
            foreach (var item in _items)
            {
                var file = FindReader(item, conversionOptions);
                if (item.ConversionType == LFCTConversionType.ToNewest && file.IsLatestVersion)
                    continue;

                bool inPlace = string.IsNullOrEmpty(item.TargetFileName);
                var target = inPlace ? Path.GetTempFileName() : item.TargetFileName;
                file.Convert(target, conversionOptions);
                if (inPlace)
                {
                    if (keepBackup)
                        File.Copy(item.FileName, item.FileName + ".bak", true);
                    File.Move(target, item.FileName, true);
                }
                converted++;
            }
            return converted;
        }

        private static BasePacketFile FindReader(LFCTData item, LFCConversionOptions conversionOptions)
        {
            // ToNewest is the last step of ToNewer, so the readers only declare ToNewer.
            var requested = item.ConversionType == LFCTConversionType.ToNewest ? LFCTConversionType.ToNewer : item.ConversionType;
            foreach (var create in Readers)
            {
                var file = create(item);
                if ((file.SupportedConversionTypes & requested) != 0 && file.Recognize(conversionOptions))
                    return file;
            }
            throw new FileIsNotSupportedException(string.Format("{0} can't be converted by {1}", item.FileName, item.ConversionType));
        }
    }
}
