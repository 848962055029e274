using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Framework;
using Xunit;

// The framework is started once for all tests, and the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvelix.Auto.Tests
{
    /// <summary>
    /// Starts the framework as a host does, once, and reads what the test plug-in was handed.
    /// </summary>
    internal static class Framework
    {
        public static readonly IApplicationContext Context = Start();

        private static IApplicationContext Start()
        {
            new Startup().Initialization();
            return CommonContexts.ApplicationContext;
        }

        /// <summary>
        /// The ConnectionConfigure that the framework handed to a connection of the test plug-in.
        /// </summary>
        public static ConnectionConfigure ConfigureOf(IConnectionContext connection)
        {
            return (ConnectionConfigure)connection.GetType().GetProperty("Configure").GetValue(connection);
        }
    }
}
