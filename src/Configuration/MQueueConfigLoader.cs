/*
 * Builds an MQueueConfig from the name-value collection that ReadChildElements produces for one
 * XML node.
 */
using System.Collections.Specialized;
using Ralvelix.Auto.Contract.Configuration;
using XmlConfigHelpers;

using System.Xml;
namespace MQueueConfigLoaders
{
	class MQueueConfigLoader
	{
		public static MQueueConfig ReadMQueueConfig(XmlNode node, NameValueCollection values)
		{
			MQueueConfig config = new MQueueConfig();

			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);

			config.Name = XmlConfigReader.GetString(tmpValues, "Name");
			config.QueuesConfig = XmlConfigReader.GetString(tmpValues, "QueuesConfig");

			// The ConnectionConfig property is filled from the key ConnectionFile, not from
			// ConnectionConfig.
			config.ConnectionConfig = XmlConfigReader.GetString(tmpValues, "ConnectionFile");
			return config;
		}
	}
}
