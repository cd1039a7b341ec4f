/*
 * Saves a settings object to XML and loads it back through reflection. Properties picks the
 * public, readable, non-indexed properties with a public setter. Save writes one child element per
 * property under a Settings root, and Load reads each one back by element name, so the order of
 * the properties does not matter. Both sides convert in invariant form, so text written under one
 * culture reads back under another.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// Writes the settings of the user to an XML file and reads them back: each public property
    /// that can be read and written, one element each, as invariant text (lists as one element per
    /// entry).
    /// </summary>
    internal static class SettingsFile
    {
        internal static void Save(object settings, string filePath)
        {
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(filePath, writerSettings))
            {
                writer.WriteStartElement("Settings");
                foreach (PropertyInfo property in Properties(settings))
                {
                    object value = property.GetValue(settings, null);
                    writer.WriteStartElement(property.Name);
                    IEnumerable list = value as IEnumerable;
                    // Strings are enumerable as chars, so they are excluded here and written as
                    // one value; any other sequence gives one Item element per entry.
                    if (list != null && !(value is string))
                    {
                        foreach (object entry in list)
                        {
                            writer.WriteElementString("Item", Convert.ToString(entry, System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    else if (value != null)
                    {
                        // A null value leaves the element empty.
                        writer.WriteString(TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        internal static void Load(object settings, string filePath)
        {
            // Without a file, every property keeps the value it had before the call.
            if (!File.Exists(filePath))
            {
                return;
            }
            XmlDocument document = new XmlDocument();
            document.Load(filePath);
            foreach (PropertyInfo property in Properties(settings))
            {
                XmlElement element = document.DocumentElement[property.Name];
                // A missing element leaves that property unchanged, so a file lacking a property
                // still loads.
                if (element == null)
                {
                    continue;
                }
                if (property.PropertyType == typeof(StringCollection) || property.PropertyType == typeof(ArrayList))
                {
                    // A new list replaces the old one, and every entry comes back as a string,
                    // even in an ArrayList.
                    IList list = (IList)Activator.CreateInstance(property.PropertyType);
                    foreach (XmlElement item in element.SelectNodes("Item"))
                    {
                        list.Add(item.InnerText);
                    }
                    property.SetValue(settings, list, null);
                }
                else
                {
                    property.SetValue(settings, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(element.InnerText), null);
                }
            }
        }

        private static PropertyInfo[] Properties(object settings)
        {
            // GetSetMethod() returns null for a private setter, so properties with private set are
            // skipped even though CanWrite is true.
            return Array.FindAll(settings.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance),
                property => property.CanRead && property.CanWrite && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0);
        }
    }
}
