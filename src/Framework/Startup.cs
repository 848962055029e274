/*
 * Creates the framework-wide ApplicationContext and publishes it through CommonContexts, logging a
 * message before and after. Any exception is logged and swallowed, so callers get no failure
 * signal.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using LogHelpers;
using LicenseKeys;
using Ralvelix.Auto.Contract;

namespace Ralvelix.Auto.Framework
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class Startup
    {
        static Startup()
        {
            LicenseManager.Validate(typeof(Startup));
        }

        /// <summary>
        /// 框架级的初始化代码
        /// </summary>
        public void Initialization()
        {
            try
            {
                LogRegistry.GetDefaultLog().Info(ResourceStrings.StringResources.GetString(732));
                ApplicationContext applicationContext = new ApplicationContext();
                // Code that reads CommonContexts.ApplicationContext sees this instance from here
                // on; a second call replaces it.
                CommonContexts.ApplicationContext = applicationContext;
                LogRegistry.GetDefaultLog().Info(ResourceStrings.StringResources.GetString(778));
            }
            catch (Exception ex)
            {

                LogRegistry.GetDefaultLog().Error(ResourceStrings.StringResources.GetString(840), ex);
            }
        }
    }
}
