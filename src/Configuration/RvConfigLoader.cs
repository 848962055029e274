/*
 * Builds an RVConfig from one XML node. General settings come from the ReadChildElements
 * collection, with fallbacks for LogLevel, Network, Daemon and MessageFormat. CreateSubject then
 * turns each subject element under targetSubjectList and serverSubjectList into an RVSubject. Each
 * subject keeps its name, its timeout and an ordered list of Field entries with optional formats.
 */
using System.Xml;
using System.Collections.Specialized;

using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.Configuration;
using XmlConfigHelpers;

namespace RvConfigLoaders
{
    class RvConfigLoader
    {
        public static RVConfig ReadRvConfig(XmlNode node, NameValueCollection values)
        {
            RVConfig config = new RVConfig();

            NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);

            {
                config.Name = XmlConfigReader.GetString(tmpValues, "Name");

                config.LogLevel = XmlConfigReader.GetStringOrDefault(tmpValues, "LogLevel", "Debug");
                config.LogPath = XmlConfigReader.GetString(tmpValues, "LogPath");

                config.Service = XmlConfigReader.GetString(tmpValues, "Service");

                // The fallbacks are "TCP" for Network, "RVD" for Daemon and "XMLMsgContainer" for
                // MessageFormat.
                config.Network = XmlConfigReader.GetStringOrDefault(tmpValues, "Network", "TCP");
                config.Daemon = XmlConfigReader.GetStringOrDefault(tmpValues, "Daemon", "RVD");
                config.MessageFormat = XmlConfigReader.GetStringOrDefault(tmpValues, "MessageFormat", "XMLMsgContainer");


                // Both targetSubjectList and serverSubjectList must exist, because
                // SelectSingleNode returns null for a missing element and the following
                // SelectNodes call would then throw.
                XmlNode targetSubjectListNode = node.SelectSingleNode("targetSubjectList");
                XmlNodeList targetSubjectNodeList = targetSubjectListNode.SelectNodes("subject");
                foreach (var targetSubjectNode in targetSubjectNodeList)
                {
                    RVSubject targetSubject = CreateSubject(targetSubjectNode as XmlNode, values);
                    config.TargetSubjectList.Add(targetSubject);
                }

                // Subjects under serverSubjectList go into ListenSubjectList, in document order.
                XmlNode listenSubjectListNode = node.SelectSingleNode("serverSubjectList");
                XmlNodeList listenSubjectNodeList = listenSubjectListNode.SelectNodes("subject");
                foreach (var listenSubjectNode in listenSubjectNodeList)
                {
                    RVSubject listenSubject = CreateSubject(listenSubjectNode as XmlNode, values);
                    config.ListenSubjectList.Add(listenSubject);
                }
            }

            return config;
        }


        private static RVSubject CreateSubject(XmlNode xmlSubject, NameValueCollection values)
        {
            NameValueCollection tmpXmlSubject = XmlConfigReader.ReadChildElements(xmlSubject, values);
            RVSubject subject = new RVSubject();
           
            // The subject's Name entry fills the Subject property.
            subject.Subject = XmlConfigReader.GetString(tmpXmlSubject, "Name");
            // Timeout is kept as the string from the collection; no conversion happens here.
            subject.Timeout = XmlConfigReader.GetString(tmpXmlSubject, "Timeout");
            XmlNodeList fieldNodeList = xmlSubject.SelectNodes("Field");
           
            foreach (var field in fieldNodeList)
            {
                // A Field element with text Temp and no Format attribute yields Field("Temp", ""),
                // while a Format value is passed through unchanged.
                XmlAttribute format = (field as XmlNode).Attributes["Format"];
                if (format != null)
                {
                    string formatText = format.Value;
                    subject.FieldNameList.Add(new Field((field as XmlNode).InnerText,formatText));
                }
                else
                     subject.FieldNameList.Add(new Field((field as XmlNode).InnerText,""));
            }
              return subject;
        }
    }
}
