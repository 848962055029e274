/*
 * Reads one service endpoint description from an XML node's child elements, with variables passed
 * along, into a WcfConfig. It uses the same key lookups and default handling as the PLC parsers.
 * The static constructor performs the license check before the first parse.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Xml;
using LicenseKeys;
using XmlConfigHelpers;
using ResourceStrings;
using Ralvelix.Auto.Contract.Configuration;
using Stubs;

namespace WcfConfiguration
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class WcfConfigParser
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static WcfConfig ParseWcfConfig(XmlNode node, NameValueCollection variables)
        {
            WcfConfig config = new WcfConfig();
            NameValueCollection settings = XmlConfigReader.ReadChildElements(node, variables);
            config.Name = XmlConfigReader.GetString(settings, StringResources.GetString(2152));
            // ConnectionMode has no default here, unlike in the PLC parsers, so a missing element
            // yields whatever GetString returns for an absent key.
            config.ConnectionMode = XmlConfigReader.GetString(settings, StringResources.GetString(2330));
            config.HostName = XmlConfigReader.GetStringOrDefault(settings, StringResources.GetString(3356), StringResources.GetString(3376));
            // HostPort falls back to 10001 and HostName to a fixed default. Binding, contract,
            // endpoint name and extension path have no fallback.
            config.HostPort = XmlConfigReader.GetInt32OrDefault(settings, StringResources.GetString(3398), 10001);
            config.Binding = XmlConfigReader.GetString(settings, StringResources.GetString(3418));
            config.Contract = XmlConfigReader.GetString(settings, StringResources.GetString(3436));
            config.EndpointConfigurationName = XmlConfigReader.GetString(settings, StringResources.GetString(3456));
            config.ExtensionServicePath = XmlConfigReader.GetString(settings, StringResources.GetString(3510));
            return config;
        }

        #region .ctor
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public WcfConfigParser() : base() { NoOpStub.Execute(); }
        #endregion

        /// <summary>
        /// A failed license check here leaves the type unusable for the rest of the app domain.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static WcfConfigParser() { LicenseManager.Validate(typeof(WcfConfigParser));  }
    }
}
