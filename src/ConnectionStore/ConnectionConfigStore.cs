/*
 * Loads every connection configuration and supporting resource list from SpringConfig.xml once per
 * process and exposes them as static collections. The static constructor finds the file, then
 * CreateConfiguration reads its sections. Service elements become ConnectionConfig entries keyed
 * by name, driveralias attributes become an alias map, and the four drivers sections become
 * resource lists. Each file listed under dbstatements is opened and its statements are parsed.
 * After loading, the registry and factory read and change Connections through FindConfig,
 * TryAddConfig and TryRemoveConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Contract.JMS;
using DbConfigLoading;
using DbStatementLoaders;
using EipConfigLoaders;
using HsmsConfigLoading;
using JmsConfigLoaders;
using MQueueConfigLoaders;
using PcimConfigLoaders;
using PlcConfiguration;
using ResourceConfiguration;
using RvConfigLoaders;
using SecsConfigLoading;
using WcfConfiguration;

namespace ConnectionStore
{
    internal class ConnectionConfigStore
    {
        /// <summary>
        /// Keys are connection names. A duplicate name during loading makes Dictionary.Add throw
        /// and aborts initialization.
        /// </summary>
        public static Dictionary<String, ConnectionConfig> Connections = new Dictionary<String, ConnectionConfig>();

        /// <summary>
        /// Each of the four driver lists stays null when its drivers section is absent, and is
        /// empty when the section has no config children.
        /// </summary>
        public static IList<ResourceConfig> PlcDriverResources;

        public static IList<ResourceConfig> FitcDriverResources;

        public static IList<ResourceConfig> FcasDriverResources;

        public static IList<ResourceConfig> FopcDriverResources;

        public static IDictionary<string, DBStatement> DbStatements = new Dictionary<string, DBStatement>();

        /// <summary>
        /// Maps each attribute name of the driveralias element to its value.
        /// </summary>
        public static IDictionary<string, string> driverAlias = new Dictionary<string, string>();

        /// <summary>
        /// Runs on first use of the class. Any exception here, such as a missing file or a
        /// duplicate name, surfaces as TypeInitializationException, and the type stays unusable for
        /// the rest of the process.
        /// </summary>
        static ConnectionConfigStore()
        {
            XmlDocument doc = CreateXmlDocument("SpringConfig.xml");
            // Takes the document's second child as the configuration root, which expects exactly
            // one node, such as the XML declaration, before the root element.
            CreateConfiguration(doc.ChildNodes[1]);
        }

        private static void CreateConfiguration(XmlNode node)
        {
            XmlNode contracts = node.SelectSingleNode("service");
            CreateContracts(contracts);

            XmlNode aliasnode = node.SelectSingleNode("driveralias");
            CreateDriverAlias(aliasnode);

            PlcDriverResources = CreateResourceConfigs(node.SelectSingleNode("drivers.plc"));
            FitcDriverResources = CreateResourceConfigs(node.SelectSingleNode("drivers.fitc"));
            FcasDriverResources = CreateResourceConfigs(node.SelectSingleNode("drivers.fcas"));
            FopcDriverResources = CreateResourceConfigs(node.SelectSingleNode("drivers.fopc"));



            // Each dbstatements config names another XML file, found the same way as
            // SpringConfig.xml. Its dbstatements/dbstatement elements are parsed into
            // DbStatements.
            XmlNode dbnode = node.SelectSingleNode("dbstatements");
            IList<ResourceConfig> dbfiles = CreateResourceConfigs(dbnode);

            if (dbfiles != null && dbfiles.Count > 0)
            {
                foreach (ResourceConfig resourceConfig in dbfiles)
                {
                    XmlDocument dbDoc = CreateXmlDocument(resourceConfig.Resource);
                    XmlNodeList dbstatements = dbDoc.SelectNodes("dbstatements/dbstatement");
                    foreach (XmlNode dbstatement in dbstatements)
                    {
                        CreateDbStatement(dbstatement);
                    }

                }
            }
        }

        private static XmlDocument CreateXmlDocument(string file)
        {
            // Tries the application base first, then its config subfolder. With base C:\app\ and
            // file SpringConfig.xml, it checks C:\app\SpringConfig.xml, then
            // C:\app\config\SpringConfig.xml. The concatenation expects the base to end with a
            // separator.
            string appPath = System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, file);
            if (!File.Exists(appPath))
            {
                appPath = System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "config\\", file);
            }
            if (File.Exists(appPath))
            {
                var xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(appPath);
                return xmlDoc;
            }
            else
                throw new Exception(String.Format("SpringConfig.xml配置文件中的'{0}'文件不存在", appPath));
        }

        private static void CreateDriverAlias(XmlNode aliasnode)
        {
            if (aliasnode != null)
            {
                foreach (XmlAttribute att in aliasnode.Attributes)
                {
                    // Attribute names are unique within one element, so Add meets no duplicate key
                    // here.
                    driverAlias.Add(att.Name, att.InnerText);
                }
            }
        }
        /// <summary>
        /// Creates the contracts.
        /// </summary>
        /// <param name="contracts">The contracts.</param>
        private static void CreateContracts(XmlNode contracts)
        {
            // A missing service element leaves Connections empty.
            if (contracts == null) return;
            // Eleven element kinds are read in this fixed order. Each loader result is added under
            // its Name and null results are skipped. A name repeated within or across kinds throws
            // ArgumentException.
            XmlNodeList hsmsConfigNodeList = contracts.SelectNodes("hsmsconfig");
            foreach (XmlNode hsmsConfigNode in hsmsConfigNodeList)
            {
                HsmsConfig hc = HsmsConfigLoader.ReadHsmsConfig(hsmsConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList secsConfigNodeList = contracts.SelectNodes("secsconfig");
            foreach (XmlNode secsConfigNode in secsConfigNodeList)
            {
                SecsConfig hc = SecsConfigLoader.ReadSecsConfig(secsConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList PLCsConfigNodeList = contracts.SelectNodes("plcconnection");
            foreach (XmlNode plcConfigNode in PLCsConfigNodeList)
            {
                PLCConnectionConfig hc = PlcConnectionParser.ParsePlcConnections(plcConfigNode, null);
                if (hc != null)
                {
                    // One plcconnection element can yield several PLC entries, each added under
                    // its own name.
                    foreach (PLCConnection plc in hc.PLCConnections)
                    {
                        Connections.Add(plc.Name, plc);
                    }

                }
            }
            XmlNodeList cclinkieConfigNodeList = contracts.SelectNodes("cclinkie");
            foreach (XmlNode cclinkieConfigNode in cclinkieConfigNodeList)
            {
                CClinkIEBoardConnection hc = PlcConnectionParser.ParseCClinkIEBoardConnection(cclinkieConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList eipConfigNodeList = contracts.SelectNodes("eipconfig");
            foreach (XmlNode eipConfigNode in eipConfigNodeList)
            {
                EIPConfig hc = EipConfigLoader.ReadEipConfig(eipConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList dbConfigNodeList = contracts.SelectNodes("dbconfig");
            foreach (XmlNode dbConfigNode in dbConfigNodeList)
            {
                DBConfig hc = DbConfigLoader.ReadDbConfig(dbConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList mqConfigNodeList = contracts.SelectNodes("mqconfig");
            foreach (XmlNode mqConfigNode in mqConfigNodeList)
            {
                MQueueConfig hc = MQueueConfigLoader.ReadMQueueConfig(mqConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList rvConfigNodeList = contracts.SelectNodes("rvconfig");
            foreach (XmlNode rvConfigNode in rvConfigNodeList)
            {
                RVConfig hc = RvConfigLoader.ReadRvConfig(rvConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList wcfConfigNodeList = contracts.SelectNodes("wcfconfig");
            foreach (XmlNode wcfConfigNode in wcfConfigNodeList)
            {
                WcfConfig hc = WcfConfigParser.ParseWcfConfig(wcfConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList jmsConfigNodeList = contracts.SelectNodes("jmscontract");
            foreach (XmlNode jmsConfigNode in jmsConfigNodeList)
            {
                JMSConnectConfig hc = JmsConfigLoader.ReadJmsConnectConfig(jmsConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

            XmlNodeList pcimConfigNodeList = contracts.SelectNodes("pcimconfig");
            foreach (XmlNode pcimConfigNode in pcimConfigNodeList)
            {
                PCIMConfig hc = PcimConfigLoader.ReadPcimConfig(pcimConfigNode, null);
                if (hc != null)
                {
                    Connections.Add(hc.Name, hc);
                }
            }

        }

        private static IList<ResourceConfig> CreateResourceConfigs(XmlNode node)
        {
            // Returns null for a missing section but an empty list for a section with no config
            // children, so callers must handle both.
            if (node == null) return null;
            IList<ResourceConfig> rcs = new List<ResourceConfig>();
            XmlNodeList nodes = node.SelectNodes("config");
            String appBase = AppDomain.CurrentDomain.BaseDirectory;
            System.Collections.Specialized.NameValueCollection context = new System.Collections.Specialized.NameValueCollection();
            // The parser receives the application base directory under the key basedir.
            context.Add("basedir", appBase);
            foreach (XmlNode child in nodes)
            {
                ResourceConfig resourceConfig = ResourceConfigParser.ParseResourceConfig(child, context);
                if (resourceConfig != null)
                {
                    rcs.Add(resourceConfig);
                }
            }
            return rcs;
        }
        private static void CreateDbStatement(XmlNode node)
        {
            DBStatement statement = DbStatementLoader.ReadDbStatement(node, null);
            // A repeated statement name makes Add throw. A null result from the loader throws
            // NullReferenceException on statement.Name.
            DbStatements.Add(statement.Name, statement);
        }
        internal static IList<String> GetConnectionNames(EnumConnectionType type)
        {
            IList<String> names = new List<string>();
            // Scans every entry, so the result follows dictionary enumeration order. An empty list
            // means no config of that type is stored.
            foreach (var item in Connections)
            {
                if (item.Value.ConnectionType == type)
                {
                    names.Add(item.Key);
                }
            }
            return names;
        }

        /// <summary>
        /// Returns null for an unknown name. The result is typed object, so callers cast it, as
        /// ConnectionFactory does.
        /// </summary>
        public static object FindConfig(String name)
        {
            if (Connections.ContainsKey(name))
            {
                return Connections[name];
            }
            return null;
        }

        public static bool TryAddConfig(String name, ConnectionConfig config)
        {
            // An existing name keeps its stored config, the new one is discarded and false is
            // returned.
            if (FindConfig(name) == null)
            {
                Connections.Add(name, config);
                return true;
            }
            return false;
        }

        public static bool TryRemoveConfig(String name)
        {
            // Returns true whether or not the name was present, so the result cannot tell a
            // removal from a miss.
            if (FindConfig(name) == null)
            {
                return true;
            }
            Connections.Remove(name);
            return true;
        }
    }
}
