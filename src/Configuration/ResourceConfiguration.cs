/*
 * Reads a resource entry from an XML node's attributes, with variables passed along, into a
 * ResourceConfig holding two string fields. The static constructor runs the license check before
 * the first parse.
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

namespace ResourceConfiguration
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class ResourceConfigParser
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static ResourceConfig ParseResourceConfig(XmlNode node, NameValueCollection variables)
        {
            ResourceConfig config = new ResourceConfig();
            // Unlike the other parsers, values here come from the node's attributes rather than
            // its child elements.
            NameValueCollection settings = XmlConfigReader.ReadAttributesResolved(node, variables);
            config.Resource = XmlConfigReader.GetString(settings, StringResources.GetString(3554));
            config.Name = XmlConfigReader.GetString(settings, StringResources.GetString(3574));
            return config;
        }

        #region .ctor
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public ResourceConfigParser() : base() { NoOpStub.Execute(); }
        #endregion

        /// <summary>
        /// If validation throws, the type cannot be initialized and ParseResourceConfig becomes
        /// unusable.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static ResourceConfigParser() { LicenseManager.Validate(typeof(ResourceConfigParser));  }
    }
}
