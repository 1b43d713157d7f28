using System;

namespace Brirolix.Endor.DataStorage.Common
{
    /// <summary>
    /// Type of Data Record to store in Database
    /// </summary>
    public enum DataRecordType
    {
        /// <summary>
        /// Record type of Port Events
        /// </summary>
        PortEvents,

        /// <summary>
        /// Record type of SyncE Wander
        /// </summary>
        SyncEWander,

        /// <summary>
        /// Record type of ESMC Status
        /// </summary>
        EsmcStatus,

        /// <summary>
        /// Record type of SyncE Wander Gain
        /// </summary>
        SyncEWanderGain,

        /// <summary>
        /// Record type of Ptp1588
        /// </summary>
        Ptp1588,

        /// <summary>
        /// Record Type of All Packet Capture
        /// </summary>
        AllPacketCapture,

        /// <summary>
        /// Record type of Clock e1 measurement
        /// </summary>
        ClockWanderE1,

        /// <summary>
        /// Record type of Clock t1 measurement
        /// </summary>
        ClockWanderT1,

        /// <summary>
        /// Record type of Clock 2Mhz measurement
        /// </summary>
        ClockWander2M,

        /// <summary>
        /// Record type of Clock 10Mhz measurement
        /// </summary>
        ClockWander10M,

        /// <summary>
        /// Record type of Clock 25Mhz measurement
        /// </summary>
        ClockWander25M,

        /// <summary>
        /// Record type of 1pps accuracy
        /// </summary>
        OnePpsAccuracy,

        /// <summary>
        /// Record Type of 1PPS ToD
        /// </summary>
        OnePpsAccuracyTod,

        /// <summary>
        /// Record Type of SyncEJitter
        /// </summary>
        SyncEJitter,

        /// <summary>
        /// Record Type of Pattern Delay
        /// </summary>
        PatternDelay,

        /// <summary>
        /// Record Type of Compliance Data
        /// </summary>
        COMP_DATA,
        /// <summary>
        /// No record type
        /// </summary>
        None
    }

    /// <summary>
    /// The direction of the traffic
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// No traffic to measure
        /// </summary>
        None,

        /// <summary>
        /// Forward, from tester to device under test
        /// </summary>
        Forward,

        /// <summary>
        /// Reverse, from the device under test to the tester
        /// </summary>
        Reverse,

        /// <summary>
        /// Forward & Reverse combined
        /// </summary>
        [System.ComponentModel.Description("Forward & Reverse")]
        ForwardReverse
    }

    /// <summary>
    /// Used to specify a reference port.
    /// </summary>
    public enum PortReference
    {
        /// <summary>
        /// Port one - Ethernet
        /// </summary>
        EthP1,

        /// <summary>
        /// Port two - Ethernet
        /// </summary>
        EthP2,

        /// <summary>
        /// Port one - Ethernet
        /// </summary>
        EthernetP1,

        /// <summary>
        /// Port two - Ethernet
        /// </summary>
        EthernetP2,

        /// <summary>
        /// Clock input BNC port
        /// </summary>
        ClockRefIn,

        /// <summary>
        /// 1pps input BNC port
        /// </summary>
        OnePpsRefIn,

        /// <summary>
        /// No port or unkown
        /// </summary>
        None
    }

    /// <summary>
    /// Type of a file system entry.
    /// </summary>
    public enum FileSystemTypeEnum
    {
        /// <summary>
        /// File.
        /// </summary>
        File,

        /// <summary>
        /// Directory.
        /// </summary>
        Directory,

        /// <summary>
        /// Drive.
        /// </summary>
        Drive
    }
    /// <summary>
    /// Optional encapsulation of VLAN tags.
    /// </summary>
    public enum VlanEncapsulationType
    {
        /// <summary>
        /// No VLAN encapsulation
        /// </summary>
        None,

        /// <summary>
        /// VLAN 1 Encapsulation (single tag)
        /// </summary>
        Vlan1,

        /// <summary>
        /// VLAN 2 Encapsulation (double tag)
        /// </summary>
        Vlan2,

        /// <summary>
        /// VLAN 3 Encapsulation (triple tag)
        /// </summary>
        Vlan3
    }

    /// <summary>
    /// Type of the data fields for data encoding
    /// </summary>
    public enum SelfDescribedFieldType
    {
        /// <summary>
        /// Type not defined
        /// </summary>
        Undefined,

        /// <summary>
        /// Boolean type
        /// </summary>
        Boolean,

        /// <summary>
        /// Byte type
        /// </summary>
        Byte,

        /// <summary>
        /// Signed byte type
        /// </summary>
        SByte,

        /// <summary>
        /// Unsigned Int 16 type
        /// </summary>
        UInt16,

        /// <summary>
        /// Unsigned Int 32 type
        /// </summary>
        UInt32,

        /// <summary>
        /// Unsigned Int 64 type
        /// </summary>
        UInt64,

        /// <summary>
        /// Signed Int 16 type
        /// </summary>
        Int16,

        /// <summary>
        /// Signed Int 32 type
        /// </summary>
        Int32,

        /// <summary>
        /// Signed Int 64 type
        /// </summary>
        Int64,

        /// <summary>
        /// DateTime type
        /// </summary>
        Datetime,

        /// <summary>
        /// Byte Array type
        /// </summary>
        ByteArray
    }

    /// <summary>
    /// Instrument the test is run on.
    /// </summary>
    public enum InstrumentType
    {
        /// <summary>
        /// Paragon 100G
        /// </summary>
        Paragon100G,

        /// <summary>
        /// Attero 100G
        /// </summary>
        Attero100G,

        /// <summary>
        /// Paragon Neo
        /// </summary>
        ParagonNeo,

        /// <summary>
        /// Paragon 400G
        /// </summary>
        Paragon400G,

        /// <summary>
        /// No instrument or unknown
        /// </summary>
        None
    }

    /// <summary>
    /// Defines the modes the tester is capable of.
    /// </summary>
    public enum MasterSlaveMeasurements
    {
        /// <summary>
        /// Slave Device
        /// </summary>
        [System.ComponentModel.Description("Slave")]
        Slave = 0,

        /// <summary>
        /// General Purpose
        /// </summary>
        [System.ComponentModel.Description("General Purpose")]
        GeneralPurpose = 1,

        /// <summary>
        /// Transparent Clock
        /// </summary>
        [System.ComponentModel.Description("Transparent Clock")]
        TransparentClock = 2,

        /// <summary>
        /// Boundary Clock
        /// </summary>
        [System.ComponentModel.Description("Boundary Clock")]
        BoundaryClockEmulate = 3,

        /// <summary>
        /// Master test mode
        /// </summary>
        [System.ComponentModel.Description("Master Test")]
        MasterTest = 4,

        /// <summary>
        /// Transparent Clock Peer Delay.
        /// </summary>
        [System.ComponentModel.Description("Transparent Clock P2P")]
        TcPeerDelay = 5,

        /// <summary>
        /// TAB
        /// </summary>
        [System.ComponentModel.Description("Time Aware Bridge")]
        TimeAwareBridge = 6,

        /// <summary>
        /// TES
        /// </summary>
        [System.ComponentModel.Description("Time Aware End Station")]
        TimeAwareEndStation = 7,

        /// <summary>
        /// BC - Absolute Mode
        /// </summary>
        [System.ComponentModel.Description("Boundary Clock")]
        BoundaryClockAbsolute = 32,

        /// <summary>
        /// Master Test - Absolute Slave
        /// </summary>
        [System.ComponentModel.Description("Master Test")]
        AbsoluteEmulatedSlave = 33,

        /// <summary>
        /// BC - Peer Delay.
        /// </summary>
        [System.ComponentModel.Description("Boundary Clock P2P")]
        BcPeerDelay = 666,

        /// <summary>
        /// Master test mode
        /// </summary>
        [System.ComponentModel.Description("Master Test P2P")]
        MasterTestP2P = 667,

        /// <summary>
        /// None, unkown configuration
        /// </summary>
        None = -1,
    }
}
