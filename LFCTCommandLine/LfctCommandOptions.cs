using CommandLine;
using CommandLine.Text;
using System.Collections.Generic;
using Brirolix.LFCT;

namespace LFCTCommandLine
{
    /// <summary>
    /// Base option class containing fields required to perform all file conversions.  Some conversions
    /// require specific options - this is handled using the Required attribute.
    /// </summary>
    internal class OptionsBase
    {
        /// <summary>
        /// These three options are shared by every verb. Input and Output are required, so a
        /// missing one causes a parse error and exit code -4.
        /// </summary>
        [Option(Default = false, HelpText = "Print information about conversion progress")]
        public bool Verbose { get; set; }

        [Option(Default = null, Required = true, HelpText = "File to read")]
        public string Input { get; set; }

        [Option(Default = null, Required = true, HelpText ="Target file name")]
        public string Output { get; set; }
    }

    /// <summary>
    /// Options required to perform a general purpose file update.
    /// Implements <see cref="OptionsBase" />
    /// </summary>    
    [Verb("update", HelpText = "Update a file to newest file format")]
    internal class Update : OptionsBase
    {
    }

    /// <summary>
    /// Base option class to perform a TIE data file update.  This class handles options unique to TIE conversions.
    /// </summary>
    internal class TieOptionsBase : OptionsBase
    {
        /// <summary>
        /// Switches output precision between Neo level and the default P-X resolution of 5 ns.
        /// </summary>
        [Option(Default = false, HelpText = "If present, generate files with Neo-level precision.  Otherwise P-X resolution (5ns)")]
        public bool Neo { get; set; }

        /// <summary>
        /// Parsed by name into LFCPtpMessageType, not the local MessageType enum. Any value other
        /// than Sync, DelayRequest or Undefined reaches the default case of the switch and throws.
        /// </summary>
        [Option(Default = LFCPtpMessageType.Undefined, HelpText = "MessageType field to use.  Choose from Sync, DelayRequest or Undefined(default)")]
        public LFCPtpMessageType MessageType { get; set; }
    }

    /// <summary>
    /// Convert an LFCT TIE list file to CSV.  This converter should be used for general purpose CSV writing.  Select
    /// either TIE or Neo and if required a particular message type to add to the CSV messages.
    /// </summary>
    [Verb("tietocsv", HelpText = "Convert a TIE List file file to a CSV file")]
    internal class TieListToCsv : TieOptionsBase
    {

    }

    /// <summary>
    /// Convert an LFCT TIE list file to CPD (CSV) used for Linux.  This converter performs the same CSV conversion 
    /// as the TieList converter above, but adds specific message field values to allow the files to be read
    /// correctly on Linux (e.g. setting MsgId to TIE for TIE data).
    /// </summary>

    [Verb("tietocpd", HelpText = "Convert a TIE List file file to a CPD file")]
    internal class TieListToCpd : TieOptionsBase
    {

    }

    /// <summary>
    /// Convert an LFCT NTP Client file to Services format ready for replay in the Analysis Services
    /// </summary>
    [Verb("ntpclienttoservices", HelpText = "Convert an NTP client file for services replay")]
    internal class NtpClientToServices : OptionsBase
    {
    }

    /// <summary>
    /// Convert an LFCT NTP Server file to Services format ready for replay in the Analysis Services
    /// </summary>
    [Verb("ntpservertoservices", HelpText = "Convert an NTP server file for services replay")]
    internal class NtpServerToServices : OptionsBase
    {
    }

    /// <summary>
    /// Convert an LFCT Wireshark file to Services format ready for replay in the Analysis Services
    /// </summary>
    [Verb("wiresharktoservices", HelpText = "Convert a Wireshark file for services replay")]
    internal class WiresharkToServices : OptionsBase
    {
    }
}
