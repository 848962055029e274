/*
 * Reads a PCIMConfig from one XML node. ReadChildElements builds a name-value collection from the
 * node and the passed values, and each connection, logging and library setting is taken from it by
 * key, with fixed fallbacks for the optional ones.
 */
using System.Collections.Specialized;
using System.Xml;
using Ralvelix.Auto.Contract.Configuration;
using XmlConfigHelpers;
namespace PcimConfigLoaders
{
	class PcimConfigLoader
	{
		public static PCIMConfig ReadPcimConfig(XmlNode node, NameValueCollection values)
		{
			PCIMConfig config = new PCIMConfig();

			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);

			config.Name = XmlConfigReader.GetString(tmpValues, "Name");

			// The key is spelled EqpType; without it, EQPType falls back to an empty string.
			config.EQPType = XmlConfigReader.GetStringOrDefault(tmpValues, "EqpType", "");

			config.ConnectionMode = XmlConfigReader.GetStringOrDefault(tmpValues, "ConnectionMode", "Active");

			config.LogLevel = XmlConfigReader.GetStringOrDefault(tmpValues, "LogLevel", "Debug");
			config.LogPath = XmlConfigReader.GetString(tmpValues, "LogPath");

			config.LibraryFile = XmlConfigReader.GetString(tmpValues, "LibraryFile");

			config.LocalIP = XmlConfigReader.GetString(tmpValues, "LocalIP");
			// LocalPort falls back to 10001 and RemotePort to 7000.
			config.LocalPort = XmlConfigReader.GetInt32OrDefault(tmpValues, "LocalPort", 10001);

			config.RemoteIP = XmlConfigReader.GetString(tmpValues, "RemoteIP");
			config.RemotePort = XmlConfigReader.GetInt32OrDefault(tmpValues, "RemotePort", 7000);
			// The Timeout key, falling back to 30, fills TimeoutInSec; ReconnectionAttemptes keeps
			// that spelling in both key and property and falls back to 9.
			config.TimeoutInSec = XmlConfigReader.GetInt32OrDefault(tmpValues, "Timeout", 30);
			config.ConnectInterval = XmlConfigReader.GetInt32OrDefault(tmpValues, "ConnectInterval", 5);
			config.ReconnectionAttemptes = XmlConfigReader.GetInt32OrDefault(tmpValues, "ReconnectionAttemptes", 9);

			return config;
		}
	}
}
