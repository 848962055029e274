/*
 * Settings holders for the SECS family: HsmsConfig for network links, SecsConfig for serial links
 * and PCIMConfig, each a ConnectionConfig subclass that sets its EnumConnectionType in the
 * constructor. Values are stored as given, with no range or unit checks.
 */
namespace Ralvelix.Auto.Contract.Configuration
{
    /// <summary>
    /// HSMS 连接配置（hsmsconfig）
    /// </summary>
    public class HsmsConfig : ConnectionConfig
    {
        public HsmsConfig()
        {
            ConnectionType = EnumConnectionType.HSMS;
        }

        public string ConnectionMode { get; set; }
        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string SECSLibraryFile { get; set; }
        /// <summary>
        /// DeviceID is a short, so it cannot hold values outside -32768 to 32767.
        /// </summary>
        public short DeviceID { get; set; }
        public string LocalIP { get; set; }
        public int LocalPort { get; set; }
        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }
        public string EQPType { get; set; }
        /// <summary>
        /// HSMS keeps the T3 and T5 to T8 timers as whole ints; this class does not fix their
        /// units.
        /// </summary>
        public int T3 { get; set; }
        public int T5 { get; set; }
        public int T6 { get; set; }
        public int T7 { get; set; }
        public int T8 { get; set; }
        public bool AsciiValueAutoFillSpace { get; set; }
        public int LinkTest { get; set; }
    }

    /// <summary>
    /// SECS-I 串口连接配置（secsconfig）
    /// </summary>
    public class SecsConfig : ConnectionConfig
    {
        public SecsConfig()
        {
            ConnectionType = EnumConnectionType.SECS;
        }

        public string CommType { get; set; }
        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string SECSLibraryFile { get; set; }
        public short DeviceID { get; set; }
        public int Baudrate { get; set; }
        public string SerialPort { get; set; }
        public string EQPType { get; set; }
        /// <summary>
        /// T1 and T2 are doubles, so fractional values are kept, while T3 and T4 are ints like the
        /// HSMS timers.
        /// </summary>
        public double T1 { get; set; }
        public double T2 { get; set; }
        public int T3 { get; set; }
        public int T4 { get; set; }
        public bool AsciiValueAutoFillSpace { get; set; }
    }

    /// <summary>
    /// PCIM 连接配置（pcimconfig）
    /// </summary>
    public class PCIMConfig : ConnectionConfig
    {
        public PCIMConfig()
        {
            ConnectionType = EnumConnectionType.PCIM;
        }

        public string EQPType { get; set; }
        public string ConnectionMode { get; set; }
        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string LibraryFile { get; set; }
        public string LocalIP { get; set; }
        public int LocalPort { get; set; }
        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }
        /// <summary>
        /// PCIMConfig names its timeout TimeoutInSec and adds ReconnectionAttemptes; like the other
        /// ints, these are 0 when not set.
        /// </summary>
        public int TimeoutInSec { get; set; }
        public int ConnectInterval { get; set; }
        public int ReconnectionAttemptes { get; set; }
    }
}
