/*
 * Checks that starting the framework publishes its context through CommonContexts and builds PLC01
 * and PLC02 through the driver plug-in, each with its own RemoteIP.
 */
using Ralvelix.Auto.Contract;
using Xunit;

namespace Ralvelix.Auto.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartBuildsEachConfiguredPlcConnectionThroughTheDriverPlugin()
        {
            IApplicationContext context = Framework.Context;

            Assert.NotNull(context);
            Assert.Same(context, CommonContexts.ApplicationContext);
            // The names and addresses are the ones expected in the test SpringConfig.xml, one row
            // per PLC connection.
            foreach (var (name, remoteIP) in new[] { ("PLC01", "127.0.0.1"), ("PLC02", "127.0.0.2") })
            {
                IConnectionContext connection = context.GetContext(name);
                Assert.Equal(name, connection.Name);
                Assert.Equal(remoteIP, Framework.ConfigureOf(connection).Parameters["RemoteIP"]);
            }
        }
    }
}
