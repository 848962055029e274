/*
 * Checks the connection configurations that ConnectionConfigStore holds after the framework has
 * started, one test per connection type. Each test looks up a connection by its name in the test
 * SpringConfig.xml, checks that its type and class match, and then checks field values. Empty
 * values are expected as "" rather than null, and the last test also checks the driver aliases,
 * the driver resource lists and the database statements.
 */
using System;
using ConnectionStore;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Contract.JMS;
using Xunit;

namespace Ralvelix.Auto.Tests
{
    /// <summary>
    /// What ConnectionConfigStore read from the test output's SpringConfig.xml during the start.
    /// </summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// Shared lookup: it starts the framework if needed, finds the named config, checks its
        /// ConnectionType, and returns it cast to T.
        /// </summary>
        private static T Config<T>(string name, EnumConnectionType type) where T : ConnectionConfig
        {
            // Reading Framework.Context makes sure the framework has started before the store is
            // read, which matters when a test in this class runs first.
            Assert.NotNull(Framework.Context);
            ConnectionConfig config = ConnectionConfigStore.Connections[name];
            Assert.Equal(type, config.ConnectionType);
            // Assert.IsType passes only if the type is exactly T, not a subclass, and returns the
            // object cast to T.
            return Assert.IsType<T>(config);
        }

        [Fact]
        public void HsmsConfigIsRead()
        {
            HsmsConfig config = Config<HsmsConfig>("HSMS01", EnumConnectionType.HSMS);
            Assert.Equal(3, config.DeviceID);
            Assert.Equal("Passive", config.ConnectionMode);
            Assert.Equal(120, config.LinkTest);
        }

        [Fact]
        public void SecsConfigIsRead()
        {
            SecsConfig config = Config<SecsConfig>("SECS01", EnumConnectionType.SECS);
            Assert.Equal(7.0, config.T1);
            Assert.Equal(9600, config.Baudrate);
        }

        [Fact]
        public void PlcConnectionsFollowTheParserRules()
        {
            PLCConnection first = Config<PLCConnection>("PLC01", EnumConnectionType.PLC);
            // PLC01's values are all names from the StringResources tables (ASCII, Format2,
            // Frame1E), and its sum check reads as true.
            Assert.Equal("ASCII", first.EncodeType);
            Assert.True(first.IsSumCheck);
            Assert.Equal("Format2", first.MCFormatType);
            Assert.Equal("Frame1E", first.FrameType);
            Assert.Equal(9600, first.BaudRate);

            PLCConnection second = Config<PLCConnection>("PLC02", EnumConnectionType.PLC);
            Assert.Equal("Binary", second.EncodeType);
            Assert.False(second.IsSumCheck);
            Assert.Equal("Format4", second.MCFormatType);
            // PLC02 expects Binary and "5X". Neither is among the encoding or frame names in
            // StringResources, so the parser is expected to keep values it has no mapping for.
            Assert.Equal("5X", second.FrameType);
        }

        [Fact]
        public void CClinkIEConfigIsRead()
        {
            CClinkIEBoardConnection config = Config<CClinkIEBoardConnection>("CCL01", EnumConnectionType.CCLINKIE);
            Assert.Equal("151", config.ChannelNo);
            Assert.Equal(50, config.WzoneScanIntervalInMsec);
            Assert.Equal("Active", config.ConnectionMode);
        }

        [Fact]
        public void EipConfigIsRead()
        {
            EIPConfig config = Config<EIPConfig>("EIP01", EnumConnectionType.EIP);
            Assert.Equal("ControlLogix", config.PLCType);
            Assert.Equal("TCP", config.Protocol);
        }

        [Fact]
        public void DbConfigIsRead()
        {
            DBConfig config = Config<DBConfig>("DB01", EnumConnectionType.DB);
            Assert.Equal("Oracle", config.ProviderName);
            // An empty connection string reads as "", not null.
            Assert.Equal("", config.ConnectionString);
        }

        [Fact]
        public void MQueueConfigIsRead()
        {
            MQueueConfig config = Config<MQueueConfig>("MQ01", EnumConnectionType.MQ);
            Assert.Equal("mq.xml", config.ConnectionConfig);
            Assert.Equal("", config.QueuesConfig);
        }

        [Fact]
        public void RvConfigReadsSubjectsAndFields()
        {
            RVConfig config = Config<RVConfig>("RV01", EnumConnectionType.RV);
            Assert.Equal("RVD", config.Daemon);
            // Assert.Single fails unless there is exactly one target subject, and returns that
            // subject.
            RVSubject target = Assert.Single(config.TargetSubjectList);
            Assert.Equal("EAP.TO.MES", target.Subject);
            Assert.Equal("30", target.Timeout);
            // Assert.Collection checks both the number of fields and their order, DATE first and
            // then LOTID.
            Assert.Collection(target.FieldNameList,
                field => { Assert.Equal("DATE", field.Name); Assert.Equal("yyyyMMdd", field.Format); },
                field => { Assert.Equal("LOTID", field.Name); Assert.Equal("", field.Format); });
            Assert.Equal("MES.TO.EAP", Assert.Single(config.ListenSubjectList).Subject);
        }

        [Fact]
        public void WcfConfigIsRead()
        {
            WcfConfig config = Config<WcfConfig>("WCF01", EnumConnectionType.WCF);
            Assert.Equal("netTcpBinding", config.Binding);
            Assert.Equal("localhost", config.HostName);
            Assert.Equal(10001, config.HostPort);
        }

        [Fact]
        public void JmsConfigReadsTopicsConsumersAndQueuePairs()
        {
            JMSConnectConfig config = Config<JMSConnectConfig>("JMS01", EnumConnectionType.JMS);
            Assert.Equal(new[] { "ALARM", "EVENT" }, config.Topics);
            Subscriber consumer = Assert.Single(config.Subscribers);
            Assert.Equal(("AlarmConsumer", "ALARM"), (consumer.Name, consumer.TopicName));
            QueuePair pair = Assert.Single(config.QueuePairs);
            // The tuple comparison checks all five fields at once, so a failure shows the whole
            // tuple.
            Assert.Equal(("LOT", "sync", "MES", 15, ""), (pair.Name, pair.IoMode, pair.ExternalService, pair.Timeout, pair.Type));
            Assert.Equal(("LOT.REQ", "out"), (pair.PrimaryQueue.Name, pair.PrimaryQueue.Direction));
            Assert.Equal(("LOT.REP", "in"), (pair.SecondaryQueue.Name, pair.SecondaryQueue.Direction));
        }

        [Fact]
        public void PcimConfigIsRead()
        {
            PCIMConfig config = Config<PCIMConfig>("PCIM01", EnumConnectionType.PCIM);
            Assert.Equal(6000, config.LocalPort);
            Assert.Equal(30, config.TimeoutInSec);
        }

        [Fact]
        public void DriverAliasResourcesAndDbStatementsAreRead()
        {
            Assert.NotNull(Framework.Context);
            // The alias is looked up by the lower-case key "plc" and maps to "PLC".
            Assert.Equal("PLC", ConnectionConfigStore.driverAlias["plc"]);
            ResourceConfig resource = Assert.Single(ConnectionConfigStore.PlcDriverResources);
            // The expected PLC resource is the base directory joined by plain concatenation, while
            // the FCAS resource below is expected as a bare file name.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "PlcMap.xml", resource.Resource);
            Assert.Equal("plcmap", resource.Name);
            // A driver with no resources has a null list here, not an empty one.
            Assert.Null(ConnectionConfigStore.FitcDriverResources);
            Assert.Equal("nodirFcas.xml", Assert.Single(ConnectionConfigStore.FcasDriverResources).Resource);

            DBStatement statement = ConnectionConfigStore.DbStatements["GetLot"];
            Assert.Equal(("LotInfoRequest", "Select", "Lot"), (statement.MessageName, statement.Operation, statement.Entity));
        }
    }
}
