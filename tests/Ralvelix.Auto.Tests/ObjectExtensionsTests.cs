/*
 * Tests the two object extensions. ToObject fills a configuration object's properties from a
 * dictionary keyed by property name. AsDictionary does the reverse into a dictionary passed by
 * ref: lists become nested dictionaries keyed by index, while nullable and dictionary properties
 * are stored as they are.
 */
using System.Collections.Generic;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Framework;
using Xunit;

namespace Ralvelix.Auto.Tests
{
    public class ObjectExtensionsTests
    {
        [Fact]
        public void ToObjectFillsAConfigsPropertiesFromADictionary()
        {
            // BaudRate is passed as a boxed int and is expected to land on the int property.
            var source = new Dictionary<string, object> { { "Name", "PLC05" }, { "RemoteIP", "127.0.0.5" }, { "BaudRate", 19200 } };

            PLCConnection config = source.ToObject<PLCConnection>();

            Assert.Equal(("PLC05", "127.0.0.5", 19200), (config.Name, config.RemoteIP, config.BaudRate));
            // ConnectionType is not in the source dictionary, so PLC here comes from PLCConnection
            // itself.
            Assert.Equal(EnumConnectionType.PLC, config.ConnectionType);
        }

        [Fact]
        public void AsDictionaryTurnsListsIntoDictionariesKeyedByIndex()
        {
            RVSubject subject = new RVSubject { Subject = "EAP.TO.MES" };
            subject.FieldNameList.Add(new Field("DATE", "yyyyMMdd"));
            subject.FieldNameList.Add(new Field("LOTID", ""));
            RVConfig config = new RVConfig { Service = "7500" };
            config.TargetSubjectList.Add(subject);

            // The dictionary starts out null and AsDictionary creates it through the ref
            // parameter.
            Dictionary<string, object> parameters = null;
            config.AsDictionary(ref parameters);

            Assert.Equal("7500", parameters["Service"]);
            // An empty list still appears, as an empty nested dictionary rather than being left
            // out.
            Assert.Empty((Dictionary<string, object>)parameters["ListenSubjectList"]);
            var targets = (Dictionary<string, object>)parameters["TargetSubjectList"];
            var first = (Dictionary<string, object>)targets["0"];
            Assert.Equal("EAP.TO.MES", first["Subject"]);
            var fields = (Dictionary<string, object>)first["FieldNameList"];
            // List positions become the string keys "0" and "1", in list order.
            Assert.Equal(new[] { "0", "1" }, fields.Keys);
            Assert.Equal("LOTID", ((Dictionary<string, object>)fields["1"])["Name"]);
        }

        /// <summary>
        /// A type with no connection-type meaning, used only to reach the nullable and dictionary
        /// cases.
        /// </summary>
        public class SlotConfig
        {
            public int? Slot { get; set; }
            public Dictionary<string, string> Options { get; set; }
        }

        [Fact]
        public void AsDictionaryKeepsNullableAndDictionaryPropertiesAsValues()
        {
            var options = new Dictionary<string, string> { { "Mode", "Fast" } };
            Dictionary<string, object> parameters = null;
            new SlotConfig { Slot = 3, Options = options }.AsDictionary(ref parameters);

            Assert.Equal(3, parameters["Slot"]);
            // Assert.Same shows the dictionary property is stored by reference, not copied or
            // flattened.
            Assert.Same(options, parameters["Options"]);
        }
    }
}
