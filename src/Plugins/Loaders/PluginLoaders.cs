/*
 * Two loaders each turn a module name and assembly path into a PluginContainer stored in
 * Components under a module key, then register contracts in it and build it. RegisterFile derives
 * the key, replaces any container already under that key or adds a new one, and skips registration
 * when the file is missing or creation failed. In both loaders BuildContainer runs after every
 * contract registration. Each type validates its license in its static constructor.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

using ComponentResolution;
using Plugins.Composition;

using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.WCF;

namespace Plugins.Loaders.Context
{
    /// <summary>
    /// 为模块程序集注册连接上下文、数据库上下文及消息分发契约的加载方式。
    /// </summary>
    [LicenseProvider(typeof(LicenseKeys.LicenseKeyProvider))]
    internal class ContextPluginLoader : ComponentRegistry
    {
        internal ContextPluginLoader() : base("Drivers") { }

        /// <summary>
        /// 载入模块程序集并注册契约。
        /// </summary>
        /// <param name="name">模块名</param>
        /// <param name="fileName">模块文件名</param>
        internal override void RegisterFile(string name, string fileName)
        {
            Log.Info("【Debug】启用强命名程序集的加载方式。");
            
            PluginContainer registrar = null;
            // The key is the text before the first underscore, reduced to its last dot-separated
            // segment with case kept: "Core.Orders_1" gives "Core.Orders", then "Orders".
            string moduleName = name.Split('_')[0];
            moduleName = moduleName.Split('.').Last();
            if (File.Exists(fileName))
            {
                // A reload swaps in a new container for the same key; this branch has no
                // try/catch, so a failing PluginContainer constructor propagates to the caller.
                if (Components.ContainsKey(moduleName))
                {
                    Components[moduleName] = new PluginContainer(moduleName, fileName);
                    registrar = Components[moduleName];
                    Log.Info(string.Format("【Debug】为模块{0}重载了程序集{1}", name, fileName));
                }
                else
                {
                    // On a first load a creation failure is logged and swallowed; registrar stays
                    // null, so nothing is added to Components and nothing is registered.
                    try
                    {
                        registrar = new PluginContainer(moduleName, fileName);
                        Components.Add(moduleName, registrar);

                        Log.Info(string.Format("【Debug】加载模块{0}的程序集{1}", name, fileName));
                    }
                    catch (Exception ex)
                    {
                        Log.Error("开发模式，强命名程序集。需要检查是否构建程序集编译输出路径，或加入自定义强命名程序集加载规则!", ex);
                    }
                }

            }
            else
            {
                Log.Info(string.Format("【Debug】模块{0}的程序集{1}不存在。", name, fileName));
            }
            // registrar is null here when the file was missing or creation failed.
            if (registrar != null)
            {
                // Connection contexts are registered under the module key.
                registrar.RegisterKeyedByInterface(moduleName, typeof(IConnectionContext));
                registrar.RegisterImplementations(typeof(IDbContext), true);
                registrar.RegisterImplementations(typeof(IMessageDispatcher), true);
                // Building must follow all registrations so the container includes every contract.
                registrar.BuildContainer();
                Log.Info(string.Format("【Debug】为模块{0}的程序集{1}，注册了默认契约。", name, fileName));
            }
        }

        /// <summary>
        /// LicenseManager.Validate throws without a valid license; from a static constructor this
        /// surfaces as a TypeInitializationException on first use of the type.
        /// </summary>
        static ContextPluginLoader()
        {
            LicenseManager.Validate(typeof(ContextPluginLoader));
        }
    }
}

namespace Plugins.Loaders.Wcf
{
    /// <summary>
    /// 为模块程序集注册消息处理及 WCF 契约的加载方式。
    /// </summary>
    [LicenseProvider(typeof(LicenseKeys.LicenseKeyProvider))]
    internal class WcfPluginLoader : ComponentRegistry
    {
        internal WcfPluginLoader() : base("Modules") { }


        /// <summary>
        /// 载入模块程序集并注册模块内已定义的契约。
        /// </summary>
        /// <param name="name">模块名</param>
        /// <param name="fileName">模块文件名</param>
        internal override void RegisterFile(string name, string fileName)
        {
            Log.Info("【Debug】启用弱命名程序集的加载方式。");

            PluginContainer registrar = null;
            // Unlike the context loader, the key is not split on dots and is lowercased, so
            // "Orders_1" and "ORDERS_1" both map to "orders".
            string moduleName = name.Split('_')[0].ToLower();

            if (File.Exists(fileName))
            {
                if (Components.ContainsKey(moduleName))
                {
                    Components[moduleName] = new PluginContainer(moduleName, fileName);
                    registrar = Components[moduleName];
                    Log.Info(string.Format("【Debug】为模块{0}重载了程序集{1}", name, fileName));

                }
                else
                {

                    // No try/catch here, so a failing constructor propagates out of RegisterFile
                    // in both branches.
                    registrar = new PluginContainer(moduleName, fileName);
                    Components.Add(moduleName, registrar);
                    Log.Info(string.Format("【Debug】加载模块{0}的程序集{1}", name, fileName));

                }

            }
            else
            {
                Log.Info(string.Format("【Debug】模块{0}的程序集{1}不存在。", name, fileName));
            }

            if (registrar != null)
            {
                // Five registrations feed the same registrar before it is built; BuildContainer
                // has to stay last.
                registrar.RegisterSelfAndInterfaces(typeof(IAutoRegister));
                registrar.RegisterKeyedWithPrefix(typeof(IMessageHandler), moduleName);
                registrar.RegisterKeyedImplementations(typeof(IWCFContractAutoRegister));
                registrar.RegisterKeyedByInterface(moduleName, typeof(ITest));
                registrar.RegisterImplementations(typeof(IMessageDispatcher), true);

                registrar.BuildContainer();
                Log.Info(string.Format("【Debug】为模块{0}的程序集{1}，注册了模块内已定义的所有契约。", name, fileName, moduleName));

            }
        }

        static WcfPluginLoader()
        {
            LicenseManager.Validate(typeof(WcfPluginLoader));
        }
    }
}
