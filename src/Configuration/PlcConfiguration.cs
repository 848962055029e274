using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml;
using LicenseKeys;
using XmlConfigHelpers;
using ResourceStrings;
using Ralvelix.Auto.Contract.Configuration;
using Stubs;

namespace PlcConfiguration
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class PlcConnectionParser
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static PLCConnectionConfig ParsePlcConnections(XmlNode node, NameValueCollection variables)
        {
            PLCConnectionConfig config = new PLCConnectionConfig();
            XmlNodeList nodes = node.SelectNodes(StringResources.vU45N5Xgrm(3586));
            foreach (XmlNode item in nodes)
            {
                PLCConnection connection = new PLCConnection();
                NameValueCollection settings = XmlConfigReader.ReadChildElements(item, variables);
                connection.Name = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2152));
                string encodeType = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(3596), StringResources.vU45N5Xgrm(3630));
                if (!string.IsNullOrEmpty(encodeType))
                    connection.EncodeType = encodeType;
                string sumCheck = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(3644), StringResources.vU45N5Xgrm(3664));
                if (string.Compare(sumCheck, StringResources.vU45N5Xgrm(3672)) == 0)
                    connection.IsSumCheck = true;
                string formatType = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(3682), StringResources.vU45N5Xgrm(3710));
                if (!string.IsNullOrEmpty(formatType) && McFormatTypes.ContainsKey(formatType))
                    connection.MCFormatType = McFormatTypes[formatType];
                else
                    connection.MCFormatType = McFormatTypes[StringResources.vU45N5Xgrm(3710)];
                string frameType = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(3716), StringResources.vU45N5Xgrm(3742));
                if (!string.IsNullOrEmpty(frameType) && FrameTypes.ContainsKey(frameType))
                    connection.FrameType = FrameTypes[frameType];
                else
                    connection.FrameType = frameType;
                
                connection.PLCType = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2164));
                connection.ChannelNo = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2182));
                connection.LogLevel = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(2204), StringResources.vU45N5Xgrm(2224));
                connection.LogPath = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2238));
                connection.RemoteIP = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2256));
                connection.RemotePort = XmlConfigReader.GetInt32OrDefault(settings, StringResources.vU45N5Xgrm(2276), 7000);
                connection.Protocol = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(2300), StringResources.vU45N5Xgrm(2320));
                connection.ConnectionMode = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(2330), StringResources.vU45N5Xgrm(2362));
                connection.Timeout = XmlConfigReader.GetInt32OrDefault(settings, StringResources.vU45N5Xgrm(2378), 5000);
                connection.ConnectInterval = XmlConfigReader.GetInt32OrDefault(settings, StringResources.vU45N5Xgrm(2396), 5);
                connection.PLCMapFile = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2430));
                connection.WorkflowFile = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2454));
                connection.BlockFlowMapFile = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2482));
                connection.EquipmentList = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2518));
                connection.WzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(3750)));
                connection.BzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(3800)));
                connection.COMName = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(3850), StringResources.vU45N5Xgrm(3868));
                connection.BaudRate = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(3880)));
                connection.Parity = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(3900), StringResources.vU45N5Xgrm(3916));
                config.PLCConnections.Add(connection);
            }
            return config;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static CClinkIEBoardConnection ParseCClinkIEBoardConnection(XmlNode node, NameValueCollection variables)
        {
            CClinkIEBoardConnection config = new CClinkIEBoardConnection();
            NameValueCollection settings = XmlConfigReader.ReadChildElements(node, variables);
            config.Name = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2152));
            config.PLCType = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2164));
            config.ChannelNo = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2182));
            config.LogLevel = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(2204), StringResources.vU45N5Xgrm(2224));
            config.LogPath = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2238));
            config.RemoteIP = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2256));
            config.RemotePort = XmlConfigReader.GetInt32OrDefault(settings, StringResources.vU45N5Xgrm(2276), 7000);
            config.Protocol = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(2300), StringResources.vU45N5Xgrm(2320));
            config.ConnectionMode = XmlConfigReader.GetStringOrDefault(settings, StringResources.vU45N5Xgrm(2330), StringResources.vU45N5Xgrm(2362));
            config.Timeout = XmlConfigReader.GetInt32OrDefault(settings, StringResources.vU45N5Xgrm(2378), 5000);
            config.ConnectInterval = XmlConfigReader.GetInt32OrDefault(settings, StringResources.vU45N5Xgrm(2396), 5);
            config.PLCMapFile = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2430));
            config.WorkflowFile = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2454));
            config.BlockFlowMapFile = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2482));
            config.EquipmentList = XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(2518));
            config.WzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(3750)));
            config.BzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.vU45N5Xgrm(3800)));
            return config;
        }

        #region ctor
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public PlcConnectionParser() : base() { NoOpStub.Execute(); }
        #endregion

        private static Dictionary<string, string> McFormatTypes;
        private static Dictionary<string, string> FrameTypes;
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static PlcConnectionParser()
        {
            LicenseManager.Validate(typeof(PlcConnectionParser));
            NoOpStub.Execute();
            McFormatTypes = new Dictionary<string, string>()
{
{
StringResources.vU45N5Xgrm(3928),
StringResources.vU45N5Xgrm(3934)
}
,
{
StringResources.vU45N5Xgrm(3940),
StringResources.vU45N5Xgrm(3946)
}
,
{
StringResources.vU45N5Xgrm(3954),
StringResources.vU45N5Xgrm(3960)
}
,
{
StringResources.vU45N5Xgrm(3710),
StringResources.vU45N5Xgrm(3970)
}
,
{
StringResources.vU45N5Xgrm(3978),
StringResources.vU45N5Xgrm(3984)
}
};
            FrameTypes = new Dictionary<string, string>()
{
{
StringResources.vU45N5Xgrm(3990),
StringResources.vU45N5Xgrm(3998)
}
,
{
StringResources.vU45N5Xgrm(4006),
StringResources.vU45N5Xgrm(4014)
}
,
{
StringResources.vU45N5Xgrm(4024),
StringResources.vU45N5Xgrm(4032)
}
,
{
StringResources.vU45N5Xgrm(4044),
StringResources.vU45N5Xgrm(4052)
}
,
{
StringResources.vU45N5Xgrm(3742),
StringResources.vU45N5Xgrm(4062)
}
,
{
StringResources.vU45N5Xgrm(4074),
StringResources.vU45N5Xgrm(4082)
}
}
;
        }
    }
}
