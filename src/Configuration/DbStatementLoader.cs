/*
 * Builds a DBStatement from one XML node, taking Name, MessageName, Operation and Entity from the
 * collection that XmlConfigReader.ReadAttributesResolved returns for that node and the passed
 * values.
 */
using System.Collections.Specialized;

using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Contract;
using XmlConfigHelpers;

using System.Xml;

namespace DbStatementLoaders
{
    class DbStatementLoader
    {
        public static  DBStatement ReadDbStatement( XmlNode node, NameValueCollection values)
        {
            DBStatement config = new DBStatement();

            // Unlike the other loaders here, which call ReadChildElements, this one reads its
            // values through ReadAttributesResolved.
            NameValueCollection tmpValues =XmlConfigReader.ReadAttributesResolved( node, values);

            config.Name = XmlConfigReader.GetString(tmpValues, "Name");
            config.MessageName= XmlConfigReader.GetString(tmpValues, "MessageName");
            config.Operation = XmlConfigReader.GetString(tmpValues, "Operation");
            config.Entity = XmlConfigReader.GetString(tmpValues, "Entity");
            return config;
        }


    }
}
