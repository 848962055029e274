/*
 * Turns XML configuration nodes into PLC connection settings objects. ParsePlcConnections selects
 * a set of nodes under the given node. For each one, it reads the child elements into a name/value
 * collection, with variables passed along, and copies named entries onto a new PLCConnection.
 * Along the way it applies fixed defaults and two lookup tables. ParseCClinkIEBoardConnection does
 * the same for a single node with a smaller set of fields. Both tables are filled once by the
 * static constructor after the license check and are only read afterwards, so the first parse call
 * triggers that check.
 */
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
    /// <summary>
    /// LicenseManager.Validate in the static constructor consults the provider named here; if
    /// validation throws, the type initializer fails and neither parse method can run.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class PlcConnectionParser
    {
        /// <summary>
        /// Builds one PLCConnection per node matched by the selection expression, so an empty match
        /// returns a config to which the loop added nothing. Each connection is added only after
        /// all its fields are read, so a conversion failure in any node propagates out and no
        /// config is returned at all.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static PLCConnectionConfig ParsePlcConnections(XmlNode node, NameValueCollection variables)
        {
            PLCConnectionConfig config = new PLCConnectionConfig();
            XmlNodeList nodes = node.SelectNodes(StringResources.GetString(3586));
            foreach (XmlNode item in nodes)
            {
                PLCConnection connection = new PLCConnection();
                // Every lookup below reads from this flattened collection rather than from the
                // XML, so the element names used as keys must match what ReadChildElements
                // produces.
                NameValueCollection settings = XmlConfigReader.ReadChildElements(item, variables);
                connection.Name = XmlConfigReader.GetString(settings, StringResources.GetString(2152));
                // EncodeType is assigned only when the resulting value is non-empty; otherwise the
                // connection keeps whatever it already held.
                string encodeType = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3596), StringResources.GetString(3630));
                if (!string.IsNullOrEmpty(encodeType))
                    connection.EncodeType = encodeType;
                // The flag is only ever set to true here, by a case-sensitive, culture-aware
                // string.Compare against one fixed text. Any other value leaves IsSumCheck
                // untouched.
                string sumCheck = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3644), StringResources.GetString(3664));
                if (string.Compare(sumCheck, StringResources.GetString(3672)) == 0)
                    connection.IsSumCheck = true;
                // Known format names are mapped through McFormatTypes. Empty or unknown names fall
                // back to the entry for the same key used as the default, which the static
                // constructor adds, so the fallback lookup cannot miss. For example, an
                // unrecognised name ends up with exactly the value a missing element would give.
                string formatType = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3682), StringResources.GetString(3710));
                if (!string.IsNullOrEmpty(formatType) && McFormatTypes.ContainsKey(formatType))
                    connection.MCFormatType = McFormatTypes[formatType];
                else
                    connection.MCFormatType = McFormatTypes[StringResources.GetString(3710)];
                // Unlike the format type, an unrecognised or empty frame type is stored as written
                // instead of being replaced, so FrameType may hold text that is not a value of the
                // FrameTypes table.
                string frameType = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3716), StringResources.GetString(3742));
                if (!string.IsNullOrEmpty(frameType) && FrameTypes.ContainsKey(frameType))
                    connection.FrameType = FrameTypes[frameType];
                else
                    connection.FrameType = frameType;
                
                connection.PLCType = XmlConfigReader.GetString(settings, StringResources.GetString(2164));
                connection.ChannelNo = XmlConfigReader.GetString(settings, StringResources.GetString(2182));
                connection.LogLevel = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(2204), StringResources.GetString(2224));
                connection.LogPath = XmlConfigReader.GetString(settings, StringResources.GetString(2238));
                connection.RemoteIP = XmlConfigReader.GetString(settings, StringResources.GetString(2256));
                // Port 7000, Timeout 5000 and ConnectInterval 5 are the fallbacks passed to
                // GetInt32OrDefault for these integer fields.
                connection.RemotePort = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(2276), 7000);
                connection.Protocol = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(2300), StringResources.GetString(2320));
                connection.ConnectionMode = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(2330), StringResources.GetString(2362));
                connection.Timeout = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(2378), 5000);
                connection.ConnectInterval = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(2396), 5);
                connection.PLCMapFile = XmlConfigReader.GetString(settings, StringResources.GetString(2430));
                connection.WorkflowFile = XmlConfigReader.GetString(settings, StringResources.GetString(2454));
                connection.BlockFlowMapFile = XmlConfigReader.GetString(settings, StringResources.GetString(2482));
                connection.EquipmentList = XmlConfigReader.GetString(settings, StringResources.GetString(2518));
                // The scan intervals have no default. Convert.ToInt32 turns a null string into 0
                // and throws FormatException on non-numeric text, which aborts the whole parse.
                connection.WzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.GetString(3750)));
                connection.BzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.GetString(3800)));
                connection.COMName = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3850), StringResources.GetString(3868));
                // BaudRate is converted the same way, so non-numeric text fails the parse even
                // though COMName and Parity next to it have defaults.
                connection.BaudRate = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.GetString(3880)));
                connection.Parity = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3900), StringResources.GetString(3916));
                config.PLCConnections.Add(connection);
            }
            return config;
        }

        /// <summary>
        /// Reads one board connection from the node's own child elements rather than from a
        /// selected list. It uses the same keys and defaults as the shared PLC fields but has no
        /// encode, checksum, format, frame, COM, baud rate or parity fields. The two scan intervals
        /// fail on bad text exactly as above.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static CClinkIEBoardConnection ParseCClinkIEBoardConnection(XmlNode node, NameValueCollection variables)
        {
            CClinkIEBoardConnection config = new CClinkIEBoardConnection();
            NameValueCollection settings = XmlConfigReader.ReadChildElements(node, variables);
            config.Name = XmlConfigReader.GetString(settings, StringResources.GetString(2152));
            config.PLCType = XmlConfigReader.GetString(settings, StringResources.GetString(2164));
            config.ChannelNo = XmlConfigReader.GetString(settings, StringResources.GetString(2182));
            config.LogLevel = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(2204), StringResources.GetString(2224));
            config.LogPath = XmlConfigReader.GetString(settings, StringResources.GetString(2238));
            config.RemoteIP = XmlConfigReader.GetString(settings, StringResources.GetString(2256));
            config.RemotePort = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(2276), 7000);
            config.Protocol = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(2300), StringResources.GetString(2320));
            config.ConnectionMode = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(2330), StringResources.GetString(2362));
            config.Timeout = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(2378), 5000);
            config.ConnectInterval = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(2396), 5);
            config.PLCMapFile = XmlConfigReader.GetString(settings, StringResources.GetString(2430));
            config.WorkflowFile = XmlConfigReader.GetString(settings, StringResources.GetString(2454));
            config.BlockFlowMapFile = XmlConfigReader.GetString(settings, StringResources.GetString(2482));
            config.EquipmentList = XmlConfigReader.GetString(settings, StringResources.GetString(2518));
            config.WzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.GetString(3750)));
            config.BzoneScanIntervalInMsec = Convert.ToInt32(XmlConfigReader.GetString(settings, StringResources.GetString(3800)));
            return config;
        }

        #region ctor
        /// <summary>
        /// Parsing goes only through the static methods; an instance adds nothing to it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public PlcConnectionParser() : base() { NoOpStub.Execute(); }
        #endregion

        /// <summary>
        /// Maps configured format names to the values stored in MCFormatType; it is only read after
        /// the static constructor fills it.
        /// </summary>
        private static Dictionary<string, string> McFormatTypes;
        /// <summary>
        /// Maps configured frame names to FrameType values; names missing from it pass through
        /// unchanged.
        /// </summary>
        private static Dictionary<string, string> FrameTypes;
        /// <summary>
        /// The license is validated before either table is filled. If the check throws, the runtime
        /// reports it as TypeInitializationException on every later use of the type in that app
        /// domain.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static PlcConnectionParser()
        {
            LicenseManager.Validate(typeof(PlcConnectionParser));
            NoOpStub.Execute();
            // Five entries. The key also used as the format default must stay here, because the
            // parser indexes it without a ContainsKey check. Two equal keys would make this
            // initializer throw ArgumentException.
            McFormatTypes = new Dictionary<string, string>()
{
{
StringResources.GetString(3928),
StringResources.GetString(3934)
}
,
{
StringResources.GetString(3940),
StringResources.GetString(3946)
}
,
{
StringResources.GetString(3954),
StringResources.GetString(3960)
}
,
{
StringResources.GetString(3710),
StringResources.GetString(3970)
}
,
{
StringResources.GetString(3978),
StringResources.GetString(3984)
}
};
            // Six entries, including the key used as the frame-type default, so an absent frame
            // element still maps through the table.
            FrameTypes = new Dictionary<string, string>()
{
{
StringResources.GetString(3990),
StringResources.GetString(3998)
}
,
{
StringResources.GetString(4006),
StringResources.GetString(4014)
}
,
{
StringResources.GetString(4024),
StringResources.GetString(4032)
}
,
{
StringResources.GetString(4044),
StringResources.GetString(4052)
}
,
{
StringResources.GetString(3742),
StringResources.GetString(4062)
}
,
{
StringResources.GetString(4074),
StringResources.GetString(4082)
}
}
;
        }
    }
}
