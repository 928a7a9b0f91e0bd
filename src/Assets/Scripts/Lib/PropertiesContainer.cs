/*
 * Keeps typed settings read from XML elements and hands them back by key. Load turns each element
 * that has type, key and value attributes into a key/value pair whose value is parsed as a string,
 * int, float or bool. GetConfigValue then scans those pairs in insertion order and casts the first
 * match to the requested type. Load appends, so calling it twice keeps both sets.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System;
using System.Globalization;

public class PropertiesContainer
{
    /// <summary>
    /// A list, not a dictionary, so duplicate keys are allowed and lookup returns the earliest one
    /// added.
    /// </summary>
    public List<KeyValuePair<string, object>> m_Properties = new List<KeyValuePair<string, object>>();

    public T GetConfigValue<T>(string key)
    {
        object temp = null;

        foreach (KeyValuePair<string, object> pair in m_Properties)
        {
            if (pair.Key == key)
            {
                temp = pair.Value;
                break;
            }
        }
        // The cast must match the stored type exactly: an int entry read as float throws
        // InvalidCastException. A missing key gives null for reference types but throws when T is
        // a value type.
        return (T)temp;
    }

    public void Load(IEnumerable<XElement> values)
    {
        foreach (XElement element in values)
        {
            // Elements lacking any of the three attributes are skipped silently.
            if (element.Attribute("type") == null)
            {
                continue;
            }

            if (element.Attribute("key") == null)
            {
                continue;
            }

            if (element.Attribute("value") == null)
            {
                continue;
            }

            // Type names other than the four below add nothing.
            switch (element.Attribute("type").Value)
            {
                case "string":
                    {
                        m_Properties.Add(new KeyValuePair<string, object>(
                            element.Attribute("key").Value,
                            element.Attribute("value").Value));
                    }
                    break;

                case "integer":
                    {
                        m_Properties.Add(new KeyValuePair<string, object>(
                            element.Attribute("key").Value,
                            int.Parse(element.Attribute("value").Value)));
                    }
                    break;

                case "float":
                    {
                        m_Properties.Add(new KeyValuePair<string, object>(
                            element.Attribute("key").Value,
                            (float)double.Parse(element.Attribute("value").Value, CultureInfo.InvariantCulture)));
                    }
                    break;

                case "bool":
                    {
                        m_Properties.Add(new KeyValuePair<string, object>(
                            element.Attribute("key").Value,
                            bool.Parse(element.Attribute("value").Value)));
                    }
                    break;
            }
        }
    }
}
