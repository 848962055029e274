/*
 * Maps one XML node to an EIPConfig. XmlConfigReader.ReadChildElements builds a name-value
 * collection from the node and the passed values, and each setting is then read from that
 * collection by key. Optional settings go through the OrDefault getters with fixed fallbacks.
 */
using System.Collections.Specialized;
using System.Xml;

using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Contract;
using XmlConfigHelpers;

namespace EipConfigLoaders
{
    class EipConfigLoader
    {

		public static EIPConfig ReadEipConfig(XmlNode node, NameValueCollection values)
		{
			EIPConfig config = new EIPConfig();

			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);

			config.Name = XmlConfigReader.GetString(tmpValues, "Name");
			config.PLCType = XmlConfigReader.GetString(tmpValues, "PLCType");
			config.ChannelNo = XmlConfigReader.GetString(tmpValues, "ChannelNo");
			// When LogLevel is absent, "Debug" is passed as the fallback.
			config.LogLevel = XmlConfigReader.GetStringOrDefault(tmpValues, "LogLevel", "Debug");
			config.LogPath = XmlConfigReader.GetString(tmpValues, "LogPath");
			config.RemoteIP = XmlConfigReader.GetString(tmpValues, "RemoteIP");
			// RemotePort falls back to 7000.
			config.RemotePort = XmlConfigReader.GetInt32OrDefault(tmpValues, "RemotePort", 7000);

			// Protocol, ConnectionMode, Timeout and ConnectInterval are optional, with fallbacks
			// "TCP", "Active", 5000 and 5.
			config.Protocol = XmlConfigReader.GetStringOrDefault(tmpValues, "Protocol", "TCP");
			config.ConnectionMode = XmlConfigReader.GetStringOrDefault(tmpValues, "ConnectionMode", "Active");
			config.Timeout = XmlConfigReader.GetInt32OrDefault(tmpValues, "Timeout", 5000);
			config.ConnectInterval = XmlConfigReader.GetInt32OrDefault(tmpValues, "ConnectInterval", 5);

			// These four file and list entries are stored as plain strings; nothing here opens or
			// parses them.
			config.PLCMapFile = XmlConfigReader.GetString(tmpValues, "PLCMapFile");
			config.WorkflowFile = XmlConfigReader.GetString(tmpValues, "WorkflowFile");
			config.BlockFlowMapFile = XmlConfigReader.GetString(tmpValues, "BlockFlowMapFile");
			config.EquipmentList = XmlConfigReader.GetString(tmpValues, "EquipmentList");
			return config;
		}
	}
}
