using System;
using System.Runtime.InteropServices;

namespace Brirolix.LFCT.OnePpsAccuracy
{
    /// <summary>
    /// Message subtypes for each supported message type
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct TodMessageSubType
    {
        /// <summary>
        /// All three members share offset 0, so only the one matching the active message type is
        /// meaningful; writing one overwrites the others.
        /// </summary>
        [FieldOffsetAttribute(0)]
        public NmeaTodSubType NMEA;

        /// <summary>
        /// G8271 message subtypes
        /// </summary>
        [FieldOffsetAttribute(0)]
        public G8271TodSubType G8271;

        /// <summary>
        /// CCSA message subtypes
        /// </summary>
        [FieldOffsetAttribute(0)]
        public CcsaTodSubType CCSA;
    }

    /// <summary>
    /// Tx Tod data selections, this is the union of all Tx Tod data sets
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]

    public struct TxTodData
    {
        /// <summary>
        /// Nmea 
        /// </summary>
        [FieldOffsetAttribute(0)] public TxTodDataNmea NMEA;

        /// <summary>
        /// G8271 
        /// </summary>
        [FieldOffsetAttribute(0)] public TxTodDataG8271 G8271;

        /// <summary>
        /// CCSA 
        /// </summary>
        [FieldOffsetAttribute(0)] public TxTodDataCcsa CCSA;

    }


    /// <summary>
    /// Tod display flags are set by default to display all data
    /// </summary>
    [Flags]
    public enum TodDisplayFlags : byte
    {
        /// <summary>
        /// Bit 0x1 suppresses display, while each higher bit enables one message kind, so flags can
        /// be combined to show several messages at once.
        /// </summary>
        NoDisplayTod = 0x1,

        CcsaInformation = 0x2,

        CcsaTimeEvent = 0x4,

        NmeaGprmc = 0x8,

        NmeaGpzda = 0x10,

        G8271TimeEvent = 0x20,

        G8271TimeAnnounce = 0x40,

        G8271GnnsStatus = 0x80,
    }

    /// <summary>
    /// Reference Tod display options
    /// </summary>
    public enum RefToDisplay : byte
    {
        /// <summary>
        /// DisplayNone
        /// </summary>
        NoDisplayReferenceTod,

        /// <summary>
        /// DisplayCcsa - Ccsa Leap Seconds and Ccsa Time Event
        /// </summary>
        CcsaReferenceInfomataionAndEventDisplay,

        /// <summary>
        /// DisplayNmea - Nmea Gprmc
        /// </summary>
        ReferenceMmeaGprmcDisplay,

        /// <summary>
        /// Dispaly Gpzda
        /// </summary>
        ReferenceNmeaGpzdaDisplay,

        /// <summary>
        /// DisplayG8271 - G8271 Time event
        /// </summary>
        ReferenceG8271EventDisplay,

        /// <summary>
        /// DisplayG8271 - G8271 Time Announce
        /// </summary>
        ReferenceG8271AnnounceDisplay,

        /// <summary>
        /// Display G8271 Event and Announce
        /// </summary>
        ReferenceG8271EventAndAnnounceDisplay,

        /// <summary>
        /// Display G8271 Gnns
        /// </summary>
        ReferenceG8271GnssDisplay,

        /// <summary>
        /// Display G8271 Event and Gnss
        /// </summary>
        ReferenceG8271EventAndGnssDisplay,

        /// <summary>
        /// The values in this enum are sequential rather than bit flags, so each combination of
        /// G8271 messages needs its own member.
        /// </summary>
        ReferenceG8271AnnounceAndGnssDisplay,

        /// <summary>
        /// The values are implicit, so inserting or reordering a member above this one shifts every
        /// later stored value.
        /// </summary>
        ReferenceG8271AllMessagesDisplay,
    }

    /// <summary>
    /// ToD Message types
    /// </summary>
    [Flags]
    public enum TodMessageType : byte
    {
        /// <summary>
        /// Null type, no message selected
        /// </summary>
        NONE = 0,

        /// <summary>
        /// NMEA - all messages
        /// </summary>
        NMEA = 0x40,

        /// <summary>
        /// NMEA GPRMC selected
        /// </summary>
        NMEAGPRMC = 0x41,

        /// <summary>
        /// NMEA GPZDA selected
        /// </summary>
        NMEAGPZDA = 0x42,

        /// <summary>
        /// CCSA
        /// </summary>
        CCSA = 0x10,

        /// <summary>
        /// CISCO
        /// </summary>
        CISCO = 0x20,

        /// <summary>
        /// NTP
        /// </summary>
        NTP = 0x30,

        /// <summary>
        /// G8271 - all messages
        /// </summary>
        G8271 = 0x50
    }

    /// <summary>
    /// Tx TOD Specific data
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TxTodDataNmea
    {
        /// <summary>
        /// padding to ensure alignment with TxTodData (no obvious use) 
        /// </summary>
        public byte Reserved0;

        /// <summary>
        /// Reseved
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] Reserved1;
    };



    /// <summary>
    /// Tx TOD Specific data
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TxTodDataG8271
    {
        /// <summary>
        /// With Pack = 1 the fields sit back to back: 1+2+1+1+2+5 = 12 bytes, the same size as the
        /// NMEA and CCSA layouts in the union.
        /// </summary>
        public byte AnnounceClockClass;

        /// <summary>
        /// The UTC offset is unsigned here, while the CCSA layout stores leap seconds as a signed
        /// byte.
        /// </summary>
        public ushort EventUtcOffset;

        public byte TimeSourceType;

        public byte TimeSourceStatus;

        public ushort Alarms;

        /// <summary>
        /// These five reserved bytes bring this layout to the same 12-byte size as the other union
        /// members.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] Reserved0;
    };

    /// <summary>
    /// Tx TOD Specific data
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TxTodDataCcsa
    {
        /// <summary>
        /// Total size with Pack = 1 is 1+1+1+1+2+2+4 = 12 bytes, matching the other union members.
        /// </summary>
        public byte TAccValue;

        public byte PpsStatus;

        /// <summary>
        /// Signed, so a negative leap second count can be represented.
        /// </summary>
        public sbyte LeapSeconds;

        public byte TimeSourceType;

        public ushort TimeSourceStatus;

        public ushort Alarms;

        /// <summary>
        /// These four reserved bytes bring this layout to 12 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Reserved0;
    };
}
