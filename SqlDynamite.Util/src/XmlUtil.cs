/*
 * Keeps a list of named database connection profiles in one XML file under a "Connections" root,
 * one "Connection" element per profile. Each element's text is the profile name and its attributes
 * hold the server settings. Every method loads the whole file into an XmlDocument and finds a
 * profile by comparing element text to the given name. The insert, update, default and delete
 * methods then rewrite the whole file with indentation and platform newlines. The read methods
 * never write, and they return an empty list or null when the file is absent.
 */
namespace SqlDynamite.Util
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    public static class XmlUtil
    {
        /// <summary>
        /// Creates the profile, or overwrites it if the name exists, and also creates the file and
        /// its root when the file is missing.
        /// </summary>
        public static void InsertConfig(string configFile, string configName, ServerInfo serverInfo)
        {
            var writerSettings = new XmlWriterSettings { NewLineChars = System.Environment.NewLine, Indent = true };
            var doc = new XmlDocument();
            // A null resolver keeps the loader from fetching external resources such as DTDs that
            // the file references.
            doc.XmlResolver = null;
            XmlNode connections;
            if (File.Exists(configFile))
            {
                doc.Load(configFile);
                // The indexer returns the first child element named "Connections", so the file's
                // root element must have that name.
                connections = doc["Connections"];
            }
            else
            {
                connections = doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "Connections", null));
            }
            // Profiles are matched by their whole text content, so a name must match exactly,
            // including case and surrounding spaces.
            var connectionNode = connections.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(node => node.InnerText == configName);
            connectionNode = connectionNode ?? connections.AppendChild(doc.CreateNode(XmlNodeType.Element, "Connection", null));
            // Setting InnerText replaces all child nodes of the element with a single text node.
            connectionNode.InnerText = configName;

            // XmlAttributeCollection.Append removes any attribute that has the same name, so on an
            // existing profile every setting is replaced and the default flag is cleared.
            connectionNode.Attributes.Append(doc.CreateAttribute("ServerType"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Driver"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Server"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Database"));
            connectionNode.Attributes.Append(doc.CreateAttribute("User"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Password"));
            connectionNode.Attributes.Append(doc.CreateAttribute("SSPI"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Default"));
            connectionNode.Attributes.Append(doc.CreateAttribute("ConnectionType"));
            connectionNode.Attributes["ServerType"].InnerText = serverInfo.ServerType;
            connectionNode.Attributes["Driver"].InnerText = serverInfo.Driver;
            connectionNode.Attributes["Server"].InnerText = serverInfo.Server;
            connectionNode.Attributes["Database"].InnerText = serverInfo.Database;
            connectionNode.Attributes["User"].InnerText = serverInfo.User;
            connectionNode.Attributes["Password"].InnerText = serverInfo.Password;
            connectionNode.Attributes["SSPI"].InnerText = serverInfo.SSPI;
            // bool.ToString writes "False", which the read methods later parse with bool.Parse.
            connectionNode.Attributes["Default"].InnerText = false.ToString();
            connectionNode.Attributes["ConnectionType"].InnerText = serverInfo.ConnectionType;
            // XmlWriter.Create overwrites the file, and Close flushes the buffered output to disk.
            XmlWriter writer = XmlWriter.Create(configFile, writerSettings);
            doc.WriteTo(writer);
            writer.Close();
        }

        // Update an existing connection
        public static void UpdateConfig(string configFile, string configName, string connectionName, ServerInfo serverInfo)
        {
            // If the file or the profile is missing, the method returns without writing anything.
            if (!File.Exists(configFile)) return;
            var writerSettings = new XmlWriterSettings { NewLineChars = System.Environment.NewLine, Indent = true };
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFile);
            XmlNode connections = doc["Connections"];
            var xmlNode = connections.ChildNodes.Cast<XmlNode>().FirstOrDefault(node => node.InnerText == configName);
            if (xmlNode == null) return;
            // Entries without this attribute get it added here, so the assignment below has an
            // attribute to set.
            if (xmlNode.Attributes["ConnectionType"] == null)
            {
                xmlNode.Attributes.Append(doc.CreateAttribute("ConnectionType"));
            }
            // This renames the profile. Default is left alone, so a renamed default profile stays
            // the default.
            xmlNode.InnerText = connectionName;
            // Each of these attributes must already exist on the entry, as the insert methods
            // write them. Only ConnectionType is added when it is absent.
            xmlNode.Attributes["ServerType"].InnerText = serverInfo.ServerType;
            xmlNode.Attributes["Driver"].InnerText = serverInfo.Driver;
            xmlNode.Attributes["Server"].InnerText = serverInfo.Server;
            xmlNode.Attributes["Database"].InnerText = serverInfo.Database;
            xmlNode.Attributes["User"].InnerText = serverInfo.User;
            xmlNode.Attributes["Password"].InnerText = serverInfo.Password;
            xmlNode.Attributes["SSPI"].InnerText = serverInfo.SSPI;
            xmlNode.Attributes["ConnectionType"].InnerText = serverInfo.ConnectionType;
            XmlWriter writer = XmlWriter.Create(configFile, writerSettings);
            doc.WriteTo(writer);
            writer.Close();
        }

        // Insert a new config with one connection
        public static void InsertConfig(string configFile, string configName, string serverType, string driver, string server, string database, string user, string password, string sspi, string connectionType)
        {
            // Follows the same steps as the ServerInfo overload but takes each setting as a
            // separate argument, so the two must be changed together.
            var writerSettings = new XmlWriterSettings { NewLineChars = System.Environment.NewLine, Indent = true };
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlNode connections;
            if (File.Exists(configFile))
            {
                doc.Load(configFile);
                connections = doc["Connections"];
            }
            else
            {
                connections = doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "Connections", null));
            }
            var connectionNode = connections.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(node => node.InnerText == configName);
            connectionNode = connectionNode ?? connections.AppendChild(doc.CreateNode(XmlNodeType.Element, "Connection", null));
            connectionNode.InnerText = configName;

            connectionNode.Attributes.Append(doc.CreateAttribute("ServerType"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Driver"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Server"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Database"));
            connectionNode.Attributes.Append(doc.CreateAttribute("User"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Password"));
            connectionNode.Attributes.Append(doc.CreateAttribute("SSPI"));
            connectionNode.Attributes.Append(doc.CreateAttribute("Default"));
            connectionNode.Attributes.Append(doc.CreateAttribute("ConnectionType"));
            connectionNode.Attributes["ServerType"].InnerText = serverType;
            connectionNode.Attributes["Driver"].InnerText = driver;
            connectionNode.Attributes["Server"].InnerText = server;
            connectionNode.Attributes["Database"].InnerText = database;
            connectionNode.Attributes["User"].InnerText = user;
            connectionNode.Attributes["Password"].InnerText = password;
            connectionNode.Attributes["SSPI"].InnerText = sspi;
            connectionNode.Attributes["Default"].InnerText = false.ToString();
            connectionNode.Attributes["ConnectionType"].InnerText = connectionType;
            XmlWriter writer = XmlWriter.Create(configFile, writerSettings);
            doc.WriteTo(writer);
            writer.Close();
        }

        public static void MakeDefaultConfig(string configFile, string configName)
        {
            // Returns without writing when the file does not exist.
            if (!File.Exists(configFile)) return;
            var writerSettings = new XmlWriterSettings { NewLineChars = System.Environment.NewLine, Indent = true };
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFile);
            var connections = doc["Connections"];
            XmlNode newDefault = null;
            foreach (XmlNode child in connections.ChildNodes)
            {
                // If several entries have this name, the last one becomes the default. The earlier
                // matches keep the flag they already had.
                if (child.InnerText == configName)
                {
                    newDefault = child;
                }
                else if (child.Attributes != null)
                {
                    // Other profiles are cleared while scanning; a comment has no attributes. If
                    // no profile matches, the method returns before writing, so the file stays
                    // unchanged.
                    child.Attributes["Default"].InnerText = false.ToString();
                }
            }
            if (newDefault == null) return;
            // Writes "True", which bool.Parse reads without regard to case.
            newDefault.Attributes["Default"].InnerText = true.ToString();
            var writer = XmlWriter.Create(configFile, writerSettings);
            doc.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Removes only the first profile whose text equals the name. If there is no match, the
        /// file is not rewritten.
        /// </summary>
        public static void DeleteConfig(string configFile, string configName)
        {
            if (!File.Exists(configFile)) return;
            var writerSettings = new XmlWriterSettings { NewLineChars = System.Environment.NewLine, Indent = true };
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFile);
            XmlNode connections = doc["Connections"];            
            var xmlNode = connections.ChildNodes.Cast<XmlNode>().FirstOrDefault(node => node.InnerText == configName);
            if (xmlNode == null) return;
            connections.RemoveChild(xmlNode);
            XmlWriter writer = XmlWriter.Create(configFile, writerSettings);
            doc.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Returns each child's text paired with its Default flag, for example ("Prod", true) for
        /// an entry that has Default="True".
        /// </summary>
        public static IEnumerable<Tuple<string, bool>> SelectConfig(string configFile)
        {
            var result = new List<Tuple<string,bool>>();
            if (File.Exists(configFile))
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(configFile);
                XmlNode connections = doc["Connections"];
                // A node without an attribute collection, such as a comment, falls back to
                // "false". An element must carry a Default attribute.
                result.AddRange(connections.ChildNodes.Cast<XmlNode>().Select(node => new Tuple<string, bool>(node.InnerText, bool.Parse(node.Attributes?["Default"].InnerText ?? "false"))));
            }
            return result;
        }

        /// <summary>
        /// Builds the settings of the first profile with the given name, and returns null if the
        /// file or the profile is missing.
        /// </summary>
        public static ServerInfo SelectConfig(string configFile, string configName)
        {
            if (File.Exists(configFile))
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(configFile);
                XmlNode connections = doc["Connections"];
                // A missing SSPI attribute becomes "false" and a missing ConnectionType becomes
                // "NORMAL". Other missing attributes come through as null.
                return connections.ChildNodes.Cast<XmlNode>().Where(node => configName == node.InnerText).Select(node => new ServerInfo(node.Attributes?["ServerType"]?.InnerText, node.Attributes?["Driver"]?.InnerText, node.Attributes?["Server"]?.InnerText, node.Attributes?["Database"]?.InnerText, node.Attributes?["User"]?.InnerText, node.Attributes?["Password"]?.InnerText, node.Attributes?["SSPI"]?.InnerText ?? "false", node.Attributes?["ConnectionType"]?.InnerText ?? "NORMAL", node.InnerText)).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Returns one ServerInfo for every child node of the root, in file order. The list is
        /// empty when the file is absent.
        /// </summary>
        public static IList<ServerInfo> LoadConfig(string configFile)
        {
            var result = new List<ServerInfo>();
            if (File.Exists(configFile))
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(configFile);
                XmlNode connections = doc["Connections"];
                // Unlike the single-profile lookup, this applies no defaults, so a missing SSPI or
                // ConnectionType stays null. A comment node also yields an entry with all settings
                // null.
                result.AddRange(connections.ChildNodes.Cast<XmlNode>().Select(node => new ServerInfo(node.Attributes?["ServerType"]?.InnerText, node.Attributes?["Driver"]?.InnerText, node.Attributes?["Server"]?.InnerText, node.Attributes?["Database"]?.InnerText, node.Attributes?["User"]?.InnerText, node.Attributes?["Password"]?.InnerText, node.Attributes?["SSPI"]?.InnerText, node.Attributes?["ConnectionType"]?.InnerText, node.InnerText)));
            }
            return result;
        }
    }
}
