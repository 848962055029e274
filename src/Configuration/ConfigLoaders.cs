/*
 * Builds HSMS, database and SECS settings objects from XML nodes, and looks up plugin components
 * across a set of named containers. Each loader has XmlConfigReader turn a node's child elements
 * into a name/value collection, expanding ${key} placeholders from the caller's variables, then
 * reads typed values, falling back to defaults where given. ComponentRegistry sends both the
 * watcher's FileCallback and ScanWatchPath's *.dll scan through loadAssembly to RegisterFile,
 * which does nothing in this class. Its Resolve methods search the Components containers in the
 * dictionary's enumeration order and return the first match, or the type's default when none
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Autofac.Core;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Framework.LogManager;
using XmlConfigHelpers;
using Plugins.Watching;
using Plugins.Composition;
namespace HsmsConfigLoading
{
	/// <summary>
	/// Maps one HSMS configuration node to an HsmsConfig; each setting is a child element whose
	/// text is the value.
	/// </summary>
	class HsmsConfigLoader
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HsmsConfig ReadHsmsConfig(XmlNode node, NameValueCollection collection)
		{
			HsmsConfig config = new HsmsConfig();
			
			// Child text is expanded against the caller's variables before any typed read, so an
			// element such as <LocalPort>${port}</LocalPort> is converted after substitution.
			NameValueCollection variableCollection = XmlConfigReader.ReadChildElements(node, collection);
			config.Name = XmlConfigReader.GetString(variableCollection, "Name");
			config.ConnectionMode =  XmlConfigReader.GetStringOrDefault(variableCollection, "ConnectionMode", "Passive");		
			config.LogLevel = XmlConfigReader.GetStringOrDefault(variableCollection, "LogLevel", "Debug");		
			config.LogPath =XmlConfigReader.GetString(variableCollection, "LogPath");
            config.SECSLibraryFile = XmlConfigReader.GetString(variableCollection, "SECSLibraryFile");
            // DeviceID has no default: an absent element yields 0, while present text that is not
            // a valid short makes XmlConvert throw, which stops the whole load.
            config.DeviceID = XmlConfigReader.GetInt16(variableCollection, "DeviceID");

            config.LocalIP = XmlConfigReader.GetString(variableCollection, "LocalIP");
            config.LocalPort =XmlConfigReader.GetInt32OrDefault(variableCollection, "LocalPort", 10001);		
			config.RemoteIP =XmlConfigReader.GetString(variableCollection, "RemoteIP");		
			config.RemotePort =XmlConfigReader.GetInt32OrDefault(variableCollection, "RemotePort", 7000);
            // The XML key is EquipmentType even though the property is EQPType, so the element
            // must use the longer name.
            config.EQPType = XmlConfigReader.GetStringOrDefault(variableCollection, "EquipmentType", ">6");
			// Timer values are parsed as whole numbers; a missing element takes the default shown,
			// but an element present with empty text throws instead of defaulting.
			config.T3 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T3", 21);		
			config.T5 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T5", 38);		
			config.T6 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T6", 5);		
			config.T7 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T7", 10);		
			config.T8 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T8", 8);
            // XmlConvert accepts only the XML Schema forms true, false, 1 and 0 here.
            config.AsciiValueAutoFillSpace =XmlConfigReader.GetBooleanOrDefault(variableCollection, "AsciiValueAutoFillSpace", true);
            config.LinkTest = XmlConfigReader.GetInt32OrDefault(variableCollection, "LinkTest", 120);

			return config;		
		}
	}
}
namespace XmlConfigHelpers
{
	/// <summary>
	/// Static helpers that read typed values from a NameValueCollection and build such collections
	/// from XML nodes.
	/// </summary>
	sealed class XmlConfigReader
	{
		public static string GetString(NameValueCollection collection, string key)
		{
			// The indexer joins values added under the same key with commas, so two <Name>
			// elements yield "a,b" rather than either one.
			string val = collection[key];

			// Only a missing key maps to the empty string; a key present with empty text already
			// returns "".
			if (val == null) return String.Empty;

			return val;
		}
		public static string GetStringOrDefault(NameValueCollection collection, string key, string defaultValue)
		{
			string val = collection[key];

			// An element present but empty returns "" and not defaultValue, since only null
			// triggers the fallback.
			if (val == null) return defaultValue;

			return val;
		}		
		public static byte GetByte(NameValueCollection collection, string key, byte defaultValue)
		{
			string val = collection[key];

			if (val == null) return defaultValue;

			return XmlConvert.ToByte(val);
		}
		public static short GetInt16(NameValueCollection collection, string key)
		{
			string val = collection[key];

			if (val == null) return 0;

			return XmlConvert.ToInt16(val);
		}
		public static short GetInt16OrDefault(NameValueCollection collection, string key, short defaultValue)
		{
			string val = collection[key];

			if (val == null) return defaultValue;

			return XmlConvert.ToInt16(val);
		}
		public static int GetInt32OrDefault(NameValueCollection collection, string key, int defaultValue)
		{
			string val = collection[key];

			if (val == null) return defaultValue;

			// Example: an absent "LocalPort" with default 10001 returns 10001; "10002" returns
			// 10002; "" or "10.5" makes XmlConvert throw FormatException.
			return XmlConvert.ToInt32(val);
		}

        public static bool GetBooleanOrDefault(NameValueCollection collection, string key, bool defaultValue)
        {
            string val = collection[key];

            if (val == null) return defaultValue;

            return XmlConvert.ToBoolean(val);
        }
        /// <summary>
        /// Convert xml node attributes to NameValueCollection
        /// </summary>
        /// <param name="node">Node can't be null</param>
        /// <returns>Collection of attributes : {Atrribute Name, Attribute Value}</returns>
        public static NameValueCollection ReadAttributes(XmlNode node) {
            // A null variable collection makes ExpandPlaceholders return each attribute value
            // unchanged.
            return ReadAttributesResolved(node, null);
        }

		/// <summary>
        /// Convert xml node attributes to NameValueCollection
        /// </summary>
        /// <param name="node">Node can't be null</param>
        /// <returns>Collection of attributes : {Atrribute Name, Attribute Value}</returns>
        public static NameValueCollection ReadAttributesResolved(XmlNode node,NameValueCollection variable)
        {
			NameValueCollection collection = new NameValueCollection();			
			int count = node.Attributes.Count;
			for(int i = 0;i<count;++i) {
				XmlAttribute att = node.Attributes[i];
				// Each attribute value is expanded on its own, using the same variables for every
				// attribute.
				string expression = ExpandPlaceholders(att.Value,variable);
				collection.Add(att.Name, expression);
			}
			return collection;
		}		

		/// <summary>
        /// Convert xml node to NameValueCollection
        /// </summary>
        /// <param name="node">Node can't be null</param>
        /// <returns>Collection of child node : {Name, InnerText}</returns>
        public static NameValueCollection ReadChildElements(XmlNode node,NameValueCollection variable)
        {
			NameValueCollection collection = new NameValueCollection();			
			int count = node.ChildNodes.Count;
			// ChildNodes includes text and comment nodes, so mixed content adds entries such as
			// "#text" or "#comment"; typed getters simply never ask for those keys.
			for(int i = 0;i<count;++i) {
				XmlNode child = node.ChildNodes[i];
				// InnerText concatenates all descendant text, so a child with nested elements is
				// flattened into one string.
				string expression = ExpandPlaceholders(child.InnerText,variable);
				collection.Add(child.Name, expression);
			}
			return collection;
		}

        /// <summary>
        /// Replaces each ${key} with the variable's value, returning the expression unchanged when
        /// it or the variables are null.
        /// </summary>
        public static string ExpandPlaceholders(string expression, NameValueCollection variable)
        {
            string varBegChar = "${";
            string varEndChar = "}";
            if (expression != null && variable != null)
            {
                int varBegIndex = expression.IndexOf(varBegChar);
                // The end marker is the first "}" anywhere in the string, not the first after
                // "${"; for "a}${b}" the loop never starts and the text is returned as is.
                int varEndIndex = expression.IndexOf(varEndChar);

                while (varBegIndex > -1 && varEndIndex > varBegIndex)
                {
                    string expStart = expression.Substring(0, varBegIndex);
                    string expEnd = expression.Substring(varEndIndex + varEndChar.Length);
                    int keyStartIndex = varBegIndex + varBegChar.Length;
                    string key = expression.Substring(keyStartIndex, varEndIndex - keyStartIndex);

                    // Example: "${root}/logs" with root = "C:\data" gives expStart "", key "root",
                    // expEnd "/logs", so the result is "C:\data/logs".
                    string value = variable.Get(key);

                    // An unknown key keeps its name without the markers, so "${x}/y" becomes "x/y"
                    // when x is not defined.
                    if (value == null)
                        expression = expStart + key + expEnd;
                    else
                        expression = expStart + value + expEnd;

                    // Scanning restarts from the beginning of the rebuilt string, so placeholders
                    // that appear inside substituted values are expanded on the next pass.
                    varBegIndex = expression.IndexOf(varBegChar);
                    varEndIndex = expression.IndexOf(varEndChar);
                }
            }
            return expression;
        }
	}	
}
namespace DbConfigLoading
{
	/// <summary>
	/// Maps a database configuration node to a DBConfig; all four fields default to the empty
	/// string when their element is absent.
	/// </summary>
	class DbConfigLoader
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DBConfig ReadDbConfig(XmlNode node, NameValueCollection collection)
        {
            DBConfig config = new DBConfig();
			
			NameValueCollection variableCollection = XmlConfigReader.ReadChildElements(node, collection);
			config.Name = XmlConfigReader.GetString(variableCollection, "Name");
			config.ConnectionString =XmlConfigReader.GetString(variableCollection, "ConnectionString");		
			// The element is named Provider, while the property is ProviderName.
			config.ProviderName =XmlConfigReader.GetString(variableCollection, "Provider");		
			config.SQLMapConfigPath =XmlConfigReader.GetString(variableCollection, "SQLMapConfigPath");
			
			return config;		
		}
	}
}
namespace SecsConfigLoading
{
	/// <summary>
	/// Maps a SECS configuration node to a SecsConfig, using the same element names as the HSMS
	/// loader for the shared settings.
	/// </summary>
	class SecsConfigLoader
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static SecsConfig ReadSecsConfig(XmlNode node, NameValueCollection collection)
		{
			SecsConfig config = new SecsConfig();
			
			NameValueCollection variableCollection = XmlConfigReader.ReadChildElements(node, collection);
			config.Name = XmlConfigReader.GetString(variableCollection, "Name");
			// The ConnectionMode element fills CommType, with "Passive" when absent.
			config.CommType = XmlConfigReader.GetStringOrDefault(variableCollection, "ConnectionMode", "Passive");		
			config.LogLevel = XmlConfigReader.GetStringOrDefault(variableCollection, "LogLevel", "Debug");		
			config.LogPath =XmlConfigReader.GetString(variableCollection, "LogPath");
            config.SECSLibraryFile = XmlConfigReader.GetString(variableCollection, "SECSLibraryFile");
			config.DeviceID = XmlConfigReader.GetInt16(variableCollection, "DeviceID");
			config.Baudrate = XmlConfigReader.GetInt32OrDefault(variableCollection, "Baudrate", 9600);
            // Serial settings apply only to this loader; absent elements give 9600 and "COM11".
            config.SerialPort = XmlConfigReader.GetStringOrDefault(variableCollection, "SerialPort", "COM11");
            config.EQPType = XmlConfigReader.GetStringOrDefault(variableCollection, "EquipmentType", ">6");
			// T1 and T2 are read as integers and then widened to double, so fractional text such
			// as "1.5" throws rather than being kept.
			config.T1 = Convert.ToDouble(XmlConfigReader.GetInt32OrDefault(variableCollection, "T1", 21));
			config.T2 = Convert.ToDouble(XmlConfigReader.GetInt32OrDefault(variableCollection, "T2", 38));		
			config.T3 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T3", 5);		
			config.T4 =XmlConfigReader.GetInt32OrDefault(variableCollection, "T4", 10);
            config.AsciiValueAutoFillSpace = XmlConfigReader.GetBooleanOrDefault(variableCollection, "AsciiValueAutoFillSpace", true);
			return config;		
		}
	}
}
namespace ComponentResolution
{
    /// <summary>
    /// Holds named plugin containers and resolves services from them by type, key or name
    /// convention.
    /// </summary>
    class ComponentRegistry
    {
        #region struct&class members & constructor
        /// <summary>
        /// Keyed by the component name passed to RegisterFile, which for directory scans is the
        /// assembly file name without extension.
        /// </summary>
        protected Dictionary<string, PluginContainer> Components ;

        private readonly DirectoryWatcher directoryHelper;

        /// <summary>
        /// Holds the directory reported by the watcher, not the constructor argument directly.
        /// </summary>
        private readonly string localDirectoryValue ;

        protected  static CustomLog Log = LogHelpers.LogRegistry.GetDefaultLog();
        #endregion

        #region instance of IOC container
        /// <summary>
        /// <para>Construtor for dictionary with directory </para>
        /// </summary>
        public ComponentRegistry(string localDirectoryValue)
        {
            // The parameter shares the field's name; the field is set to "" first and then to the
            // watcher's WatchedDirectory result.
            this.localDirectoryValue = "";
            this.directoryHelper = new DirectoryWatcher(localDirectoryValue);
			// Any file reported through this callback goes to loadAssembly and so to RegisterFile.
			this.directoryHelper.FileCallback = new Action<string,string,string>(loadAssembly);
            Components = new Dictionary<string, PluginContainer>();
            this.localDirectoryValue = directoryHelper.WatchedDirectory();
        }

        private void LoadDirectory(string directoryStr)
        {
            if (System.IO.Directory.Exists(directoryStr))
            {
                // Only the top directory is searched, and only files ending in .dll are
                // considered.
                string[] netFiles = System.IO.Directory.GetFiles(directoryStr, "*.dll");

                foreach (string file in netFiles)
                {
                    try
                    {
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(file);
                        // The file name without extension becomes the dictionary name and the
                        // component name is empty.
                        loadAssembly(file, "", fileName);
                    }
                    catch (Exception e)
                    {
                        // Each file is wrapped separately, so one failing assembly is logged and
                        // the scan moves on to the next.
                        LogHelpers.LogRegistry.GetDefaultLog().Error(string.Format("Failed on getting types from file: {0}" , file) , e);
                    }
                }
            }
            else
            {
                // A missing directory is only logged; Components is left as it was.
                LogHelpers.LogRegistry.GetDefaultLog().Error( string.Format("Failed on load IOC conatianer as component directory :{0} is not exist", directoryStr));
            }
        }

        /// <summary>
        /// Init all components
        /// </summary>
        public void ScanWatchPath()
        {
            LoadDirectory(localDirectoryValue);
        }

        /// <summary>
        /// Load assembly via dictionary helper 
        /// </summary>
		/// <param name="assemblyFullFilePath">Full path of an assembly file</param>
		/// <param name="componentNameInAssemblyFile">Component name that defined in an assembly file</param>
		/// <param name="componentNameInDictionany">Component name in dictionary</param>
        private void loadAssembly(string assemblyFullFilePath, string componentNameInAssemblyFile, string componentNameInDictionany)
        {
			// componentNameInAssemblyFile is not passed on; only the dictionary name and path
			// reach RegisterFile.
			this.RegisterFile(componentNameInDictionany, assemblyFullFilePath);
        }

        #endregion

        #region Tools of Dictionary

        /// <summary>
        /// Sub class should re-write it to register the components of an assembly file
        /// </summary>
        /// <param name="name">Component name in dictionary</param>
        /// <param name="assemblyFullFilePath">Full path of an assembly file</param>
        internal virtual void RegisterFile(string name,  string assemblyFullFilePath)
        {
        }

        /// <summary>
        /// The lowest level get 
        /// </summary>
        public T ResolveByName<T>(string name, params Parameter[] args)
        {
            // Per container it tries the plain lowercased key first, then className_key; example:
            // name "Reader" in container "hsms" tries "reader" then "hsms_reader".
            string lowername = name.ToLower();
            foreach (string className in Components.Keys)
            {
                // className is used as stored, without lowercasing, so prefixed keys must match
                // the container name's case.
                string nameSpace = className + "_" + lowername;

                PluginContainer item = Components[className];
                if (item.HasKeyedService<T>(lowername))
                {
                    return Components[className].ResolveKeyed<T>(lowername, args);
                }
                else if (item.HasKeyedService<T>(nameSpace))
                {
                    return Components[className].ResolveKeyed<T>(nameSpace, args);
                }

            }
            // Returns default(T) (null for reference types) when no container has either key.
            return default(T);
        }

        public T ResolveByPrefixedName<T>(string name, params Parameter[] args)
        {
            //If it can't find the component based on condiiton, it will find it's among leaf node
            string lowername = name.ToLower();
            int index = lowername.IndexOf('_');
            // A name with no underscore gives index -1 and Substring throws; example:
            // "Hsms_Reader" splits into prefix "hsms" and componentName "reader".
            string prefix = lowername.Substring(0, index);
            string componentName = lowername.Substring(index + 1);
            
            foreach (string className in Components.Keys)
            {
                PluginContainer item;
                // Only the first container whose name contains the prefix is checked, with a
                // case-sensitive substring match, and the loop stops there whether or not it
                // matched.
                if (className.Contains(prefix))
                {
                    string hireachyName = className + "_" + componentName;
                    item = Components[className];
                    if (item.HasKeyedService<T>(hireachyName))
                    {
                        Log.Debug(string.Format("Can't find {0} by {1} in {2}", className,componentName,name));
                        return Components[className].ResolveKeyed<T>(hireachyName, args);
                    }
                    break;
                }
            }

            // Fallback over every container, trying className_componentName in each, including the
            // one already checked above.
            foreach (string className in  Components.Keys)
            {
                string nameSpace = className + "_" + componentName;
                PluginContainer item = Components[className];
                if (item.HasKeyedService<T>(nameSpace))
                {
                    Log.Debug(string.Format("Can't find {0} by {1} in {2}", className, componentName,name));
                    return Components[className].ResolveKeyed<T>(nameSpace, args);
                }

            }
           return default(T);
        }

        public T ResolveFirst<T>(params Parameter[] args)
        {
            // Returns the service from the first container that registers T; later containers are
            // not consulted.
            foreach (string className in Components.Keys)
            {
                if (Components[className].HasService<T>())
                {
                    return Components[className].Resolve<T>(args);
                }
            }
            return default(T);
        }

        /// <summary>
        /// Collects at most one instance per container, so a container with several registrations
        /// of T contributes one; the list is empty when none match.
        /// </summary>
        public IList<T> ResolveAll<T>(params Parameter[] args)
        {
            List<T> comps = new List<T>();
            foreach (string className in Components.Keys)
            {
                if (Components[className].HasService<T>())
                {
                    comps.Add(Components[className].Resolve<T>(args));
                }
            }
            return comps;
        }

        public T ResolveKey<T>(string key, params Parameter[] args)
        {
            // Uses only the lowercased key, without the className_ prefixed form that
            // ResolveByName also tries.
            string lowerKey = key.ToLower();
            foreach (string className in Components.Keys)
            {
                if (Components[className].HasKeyedService<T>(lowerKey))
                {
                    return Components[className].ResolveKeyed<T>(lowerKey, args);
                }
            }
            return default(T);
        }

        /// <summary>
        /// Non-generic counterpart of ResolveFirst, returning null when no container registers the
        /// type.
        /// </summary>
        public Object ResolveType(Type type, params Parameter[] args)
        {
            foreach (string className in Components.Keys)
            {
                if (Components[className].HasServiceType(type))
                {
                    return Components[className].ResolveType(type, args);
                }
            }
            return null;
        }
        #endregion
    }
}
