/*
 * Tests that call IApplicationContext on the one framework instance that Framework starts for the
 * whole run. Tests run one at a time but share that state, so what a test adds, removes or copies
 * is still there for the tests after it. Connections are named in the test SpringConfig.xml: PLC01
 * and StuckPLC are expected to open and BrokenPLC is not. Most checks tell where a component came
 * from by the plug-in folder its assembly was loaded from.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.Configuration;
using Xunit;

namespace Ralvelix.Auto.Tests
{
    /// <summary>
    /// A host's calls through IApplicationContext, against the test plug-in in Drivers/ and Modules/.
    /// </summary>
    public class ApplicationContextTests
    {
        /// <summary>
        /// Every test-class instance reads the same static context. The first read of
        /// Framework.Context runs Framework's static initialiser, which starts the framework.
        /// </summary>
        private readonly IApplicationContext context = Framework.Context;

        [Fact]
        public void OpenConnectionOpensAConfiguredConnectionElseGivesNull()
        {
            // Assert.Same requires the identical object, so opening PLC01 gives back the instance
            // GetContext already holds rather than a new one.
            Assert.Same(context.GetContext("PLC01"), context.OpenConnection("PLC01"));
            Assert.Null(context.OpenConnection("Nowhere"));
            // A configured connection that fails to open gives null, the same as a name with no
            // configuration.
            Assert.Null(context.OpenConnection("BrokenPLC"));
        }

        [Fact]
        public void OpenAllConnectionContextGivesTheConnectionsThatOpened()
        {
            var names = context.OpenAllConnectionContext().Select(connection => connection.Name).ToList();

            Assert.Contains("PLC01", names);
            Assert.Contains("StuckPLC", names);
            // Only connections that opened are returned, so StuckPLC is listed and BrokenPLC is
            // not.
            Assert.DoesNotContain("BrokenPLC", names);
        }

        [Fact]
        public void GetContextGivesNullForAnUnknownId()
        {
            Assert.Null(context.GetContext("Nowhere"));
        }

        [Fact]
        public void AddConnectionBuildsThroughTheDriverAndRemoveConnectionClosesAndForgets()
        {
            // PLC09 is not in the configuration file, so this test alone creates it.
            PLCConnection config = new PLCConnection { Name = "PLC09", RemoteIP = "127.0.0.9" };

            IConnectionContext added = context.AddConnection("PLC09", config);
            Assert.Equal("PLC09", added.Name);
            // RemoteIP comes back under the key "RemoteIP" in the Parameters of the Configure
            // property that the driver's connection was given.
            Assert.Equal("127.0.0.9", Framework.ConfigureOf(added).Parameters["RemoteIP"]);
            // Adding an id that already exists gives null and leaves the first connection in
            // place.
            Assert.Null(context.AddConnection("PLC09", config));
            // The test expects null when an EIP configuration is added.
            Assert.Null(context.AddConnection("EIP09", new EIPConfig { Name = "EIP09" }));

            Assert.Equal(1, context.RemoveConnection("PLC09"));
            Assert.Null(context.GetContext("PLC09"));
            Assert.Equal(0, context.RemoveConnection("PLC09"));
            // The three calls expect different return values: 1 for a connection just added, 0
            // once it is gone, and 2 for StuckPLC. Removing StuckPLC changes the shared context
            // for any test that runs after this one.
            Assert.Equal(2, context.RemoveConnection("StuckPLC"));
        }

        [Fact]
        public void CreateDBContextGivesTheDriversDbContext()
        {
            IDbContext db = context.CreateDBContext();

            Assert.Equal("TestDbContext", db.GetType().Name);
            // FolderOf reads the directory name of the assembly's location, so "Drivers" means the
            // type was loaded from the driver copy of the test plug-in.
            Assert.Equal("Drivers", Framework.FolderOf(db));
        }

        [Fact]
        public void ResolveMessageDispatcherTakesTheDriverFirstThenTheModules()
        {
            // The parameterless overload takes the dispatcher from the Drivers copy first.
            Assert.Equal("Drivers", Framework.FolderOf(context.ResolveMessageDispatcher<IMessageDispatcher>()));

            // A dispatcher type that only the module's copy of the plug-in holds.
            Type moduleOnly = context.ResolveInstance<IAutoRegister>().GetType().Assembly.GetType("Ralvelix.Auto.Tests.Plugin.ITestDispatcher");
            // moduleOnly is known only at run time, so the generic method is closed through
            // reflection. Type.EmptyTypes selects the parameterless overload rather than the one
            // that takes a key string.
            object dispatcher = typeof(IApplicationContext).GetMethod("ResolveMessageDispatcher", Type.EmptyTypes)
                .MakeGenericMethod(moduleOnly).Invoke(context, null);
            // The driver copy lacks this type, so getting an instance of it means resolution fell
            // through to the modules.
            Assert.IsAssignableFrom(moduleOnly, dispatcher);

            // With a key, the Modules copy answers even though the Drivers copy has an
            // IMessageDispatcher.
            Assert.Equal("Modules", Framework.FolderOf(context.ResolveMessageDispatcher<IMessageDispatcher>("TestDispatcher")));
        }

        [Fact]
        public void ModuleComponentsResolveByTypeAndByKey()
        {
            Assert.Equal("TestComponent", context.ResolveInstance<IAutoRegister>().GetType().Name);
            Assert.Contains(context.ResolveInstanceList<IAutoRegister>(), component => component.GetType().Name == "TestComponent");
            Assert.IsAssignableFrom<IAutoRegister>(context.ResoloveInstance(typeof(IAutoRegister)));
            Assert.Equal("TestHandler", context.ResolveInstanceByKey<IMessageHandler>("TestHandler").GetType().Name);
            // The fuzzy key resolves TestHandler whether the part before the underscore is
            // "module" or "elsewhere", so the prefix does not have to match.
            Assert.Equal("TestHandler", context.ResolveInstanceByFuzzyKey<IMessageHandler>("module_TestHandler").GetType().Name);
            Assert.Equal("TestHandler", context.ResolveInstanceByFuzzyKey<IMessageHandler>("elsewhere_TestHandler").GetType().Name);
        }

        [Fact]
        public void WcfInstancesComeFromTheDriverPlugin()
        {
            Assert.Equal("Drivers", Framework.FolderOf(context.GetWCFClientInstance<IMessageDispatcher>("endpoint")));
            Assert.Equal("Drivers", Framework.FolderOf(context.GetWCFCPublishInstance<IMessageDispatcher>()));
            // The second argument is passed as null.
            Assert.Equal("Drivers", Framework.FolderOf(context.SubscriberWCFService<IMessageDispatcher>("endpoint", null)));
        }

        [Fact]
        public void ReadingALoadedPluginDoesNotReloadIt()
        {
            IMessageDispatcher before = context.ResolveMessageDispatcher<IMessageDispatcher>();

            // The plug-in file is only read, never written, and the 500 ms sleep gives any file
            // watcher time to react before the check below.
            File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Drivers", "Ralvelix.Auto.Tests.PLC.dll"));
            Thread.Sleep(500);

            // A reload builds a new container, and so a new single instance.
            Assert.Same(before, context.ResolveMessageDispatcher<IMessageDispatcher>());
        }

        [Fact]
        public void AModuleCopiedIntoModulesWhileRunningBecomesResolvable()
        {
            // The key is all lower case. HotModule.dll is deleted in Framework.Start, so it cannot
            // be resolvable before the copy.
            Assert.Null(context.ResolveInstanceByKey<IMessageHandler>("hotmodule_testhandler"));

            // File.Copy without overwrite throws if the target exists, which is why
            // Framework.Start deletes it before the framework starts.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "HotPlug", "HotModule.dll"), Framework.HotModule);

            IMessageHandler handler = null;
            Stopwatch watch = Stopwatch.StartNew();
            // Loading happens in the background, so the test polls every 100 ms and gives up after
            // 10 seconds.
            while (handler == null && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(100);
                handler = context.ResolveInstanceByKey<IMessageHandler>("hotmodule_testhandler");
            }
            Assert.NotNull(handler);
        }
    }
}
