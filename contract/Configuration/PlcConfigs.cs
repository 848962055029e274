/*
 * Plain settings holders for PLC-family connections: PLCConnectionConfig gathers PLCConnection
 * entries, and PLCConnection, CClinkIEBoardConnection and EIPConfig each derive from
 * ConnectionConfig and set their own EnumConnectionType in the constructor. The three classes
 * repeat most fields but share no base beyond ConnectionConfig, so a field added to one does not
 * appear on the others. Nothing here validates values; unset strings stay null, ints 0 and bools
 * false.
 */
using System.Collections.Generic;

namespace Ralvelix.Auto.Contract.Configuration
{
    /// <summary>
    /// plcconnection 节点：每个 PLC 子节点一个连接
    /// </summary>
    public class PLCConnectionConfig
    {
        /// <summary>
        /// Starts as an empty list, so enumerating it gives zero connections rather than a null
        /// reference, unless a caller assigns null through the public setter.
        /// </summary>
        public List<PLCConnection> PLCConnections { get; set; } = new List<PLCConnection>();
    }

    /// <summary>
    /// 一个 PLC 连接配置
    /// </summary>
    public class PLCConnection : ConnectionConfig
    {
        public PLCConnection()
        {
            // ConnectionType has a public setter, so an object initializer or deserializer that
            // writes it after construction replaces this value.
            ConnectionType = EnumConnectionType.PLC;
        }

        /// <summary>
        /// EncodeType, IsSumCheck, MCFormatType and FrameType, like COMName, BaudRate and Parity
        /// further down, exist only on PLCConnection and not on the CC-Link IE or EtherNet/IP
        /// classes.
        /// </summary>
        public string EncodeType { get; set; }
        public bool IsSumCheck { get; set; }
        public string MCFormatType { get; set; }
        public string FrameType { get; set; }
        public string PLCType { get; set; }
        public string ChannelNo { get; set; }
        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }
        public string Protocol { get; set; }
        public string ConnectionMode { get; set; }
        public int Timeout { get; set; }
        public int ConnectInterval { get; set; }
        public string PLCMapFile { get; set; }
        public string WorkflowFile { get; set; }
        public string BlockFlowMapFile { get; set; }
        public string EquipmentList { get; set; }
        public int WzoneScanIntervalInMsec { get; set; }
        public int BzoneScanIntervalInMsec { get; set; }
        /// <summary>
        /// These serial-port fields sit beside RemoteIP and RemotePort, so one object can hold both
        /// kinds of settings; nothing in this class decides which of them apply.
        /// </summary>
        public string COMName { get; set; }
        public int BaudRate { get; set; }
        public string Parity { get; set; }
    }

    /// <summary>
    /// CC-Link IE 板卡连接配置（cclinkie）
    /// </summary>
    public class CClinkIEBoardConnection : ConnectionConfig
    {
        public CClinkIEBoardConnection()
        {
            ConnectionType = EnumConnectionType.CCLINKIE;
        }

        public string PLCType { get; set; }
        public string ChannelNo { get; set; }
        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }
        public string Protocol { get; set; }
        public string ConnectionMode { get; set; }
        public int Timeout { get; set; }
        public int ConnectInterval { get; set; }
        public string PLCMapFile { get; set; }
        public string WorkflowFile { get; set; }
        public string BlockFlowMapFile { get; set; }
        public string EquipmentList { get; set; }
        public int WzoneScanIntervalInMsec { get; set; }
        public int BzoneScanIntervalInMsec { get; set; }
    }

    /// <summary>
    /// EtherNet/IP 连接配置（eipconfig）
    /// </summary>
    public class EIPConfig : ConnectionConfig
    {
        public EIPConfig()
        {
            ConnectionType = EnumConnectionType.EIP;
        }

        /// <summary>
        /// EIPConfig ends at EquipmentList and has no scan-interval fields, unlike the other two
        /// connection classes in this file.
        /// </summary>
        public string PLCType { get; set; }
        public string ChannelNo { get; set; }
        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string RemoteIP { get; set; }
        public int RemotePort { get; set; }
        public string Protocol { get; set; }
        public string ConnectionMode { get; set; }
        public int Timeout { get; set; }
        public int ConnectInterval { get; set; }
        public string PLCMapFile { get; set; }
        public string WorkflowFile { get; set; }
        public string BlockFlowMapFile { get; set; }
        public string EquipmentList { get; set; }
    }
}
