/*
 * Holds string settings by name in a hashtable and fills or stores them from an XML file or
 * stream, a registry key, or the process command line. Each loader writes through the indexer, so
 * a name loaded later overwrites the same name loaded earlier. Each loader returns true only if it
 * set at least one value.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace Selvinex.Common
{
	public class AppSettings
	{
		protected Hashtable table;

		public AppSettings()
		{
			table = new Hashtable();
		}
		public string this[string key]
		{
			// A missing key, or a stored value that is not a string, reads as null.
			get { return table[key] as string; }
			set
			{
				if(table.ContainsKey(key))
				{
					this.table[key] = value;
				}
				else
				{
					table.Add(key, value);
				}
			}
		}
		public int Count
		{
			get { return this.table.Count; }
		}

		public bool Contains(string key)
		{
			return table.Contains(key);
		}

		public void Clear()
		{
			this.table.Clear();
		}
		public bool LoadFromXml(System.IO.Stream stream)
		{
			bool retVal = false;
			System.Xml.XmlDocument docEv = new System.Xml.XmlDocument();
			// With no resolver, external references in the document are not fetched while loading.
			docEv.XmlResolver = null;
			docEv.Load(stream);

			foreach (System.Xml.XmlNode item in docEv.DocumentElement.ChildNodes)
			{
				this[item.Name] = item.InnerText;
				retVal = true;
			}
			return retVal;
		}
		public bool LoadFromXml(string file)
		{
			if (file == null || !System.IO.File.Exists(file)) return false;
			using (System.IO.Stream stream = System.IO.File.OpenRead(file)) { return LoadFromXml(stream); }
		}
		public void SaveToXml(string file)
		{
			System.Xml.XmlDocument xmlAS = new System.Xml.XmlDocument();
			xmlAS.AppendChild(xmlAS.CreateXmlDeclaration("1.0", "utf-8", null));
			// The root element takes the runtime class name, so a derived class saves under its
			// own name. LoadFromXml ignores the root name and reads only its child elements.
			xmlAS.AppendChild(xmlAS.CreateElement(this.GetType().Name));
			foreach (DictionaryEntry item in table)
			{
				System.Xml.XmlNode node = xmlAS.CreateElement(item.Key as string);
				node.AppendChild(xmlAS.CreateTextNode(item.Value as string));
				xmlAS.DocumentElement.AppendChild(node);
			}
			xmlAS.Save(file);
		}
		public bool LoadFromRegistry(RegistryKey key)
		{
			bool retVal = false;
			if (key != null)
			{
				foreach (string valueName in key.GetValueNames())
				{
					this[valueName] = key.GetValue(valueName) as string;
					retVal = true;
				}
			}
			return retVal;
		}
		public void SaveToRegistry(RegistryKey key)
		{
			foreach (DictionaryEntry item in table)
			{
				key.SetValue(item.Key as string, item.Value as string);
			}
		}
		public bool LoadFromArguments()
		{
			bool retVal = false;
			foreach (string ea in Environment.GetCommandLineArgs())
			{
				if (ea.StartsWith("/"))
				{
					// Splitting into at most two parts keeps later colons in the value:
					// /port:COM3:x gives key port and value COM3:x. A bare /verbose gives an empty
					// value.
					string[] option = ea.Substring(1).Split(new char[] { ':' }, 2);
					if (option.Length > 0)
					{
						this[option[0]] = option.Length == 2 ? option[1] : string.Empty;
						retVal = true;
					}
				}
			}
			return retVal;
		}

	}
}
