using System;
using System.IO;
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
        /// <summary>
        /// Where the hot-plug test copies a module while the framework runs.
        /// </summary>
        public static readonly string HotModule = Path.Combine(AppContext.BaseDirectory, "Modules", "HotModule.dll");

        /// <summary>
        /// A static initializer runs Start once per test run, so every test shares this one started
        /// context.
        /// </summary>
        public static readonly IApplicationContext Context = Start();

        private static IApplicationContext Start()
        {
            // Clears any copy left by an earlier run, so the module is absent at start until the
            // hot-plug test copies it in.
            File.Delete(HotModule);
            new Startup().Initialization();
            return CommonContexts.ApplicationContext;
        }

        /// <summary>
        /// The ConnectionConfigure that the framework handed to a connection of the test plug-in.
        /// </summary>
        public static ConnectionConfigure ConfigureOf(IConnectionContext connection)
        {
            // Read through reflection because IConnectionContext does not expose Configure; a
            // missing property makes this throw.
            return (ConnectionConfigure)connection.GetType().GetProperty("Configure").GetValue(connection);
        }

        /// <summary>
        /// The plug-in folder (Drivers or Modules) whose copy of the test plug-in a component came from.
        /// </summary>
        public static string FolderOf(object component)
        {
            // Directory.Name is only the last folder segment, such as "Drivers".
            return new FileInfo(component.GetType().Assembly.Location).Directory.Name;
        }
    }
}
