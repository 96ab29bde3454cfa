/*
 * Static helpers that turn strings and LINQ to XML nodes into numbers, booleans, colors and
 * gradient patterns, returning a default value or null instead of throwing on missing or malformed
 * input. Pattern parsing builds upward from ToRgbItem to ToPatternStop to the preset and custom
 * pattern readers, which skip any stop that fails to parse.
 */
using Contract.Common;
using Ixtelin.Synapse3.Logging;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Ixtelin.Synapse3.Common
{
    public static class RzConverter
    {
        public static readonly string RIPPLE = "RIPPLE";
        public static readonly string WAVE = "WAVE";
        public static readonly string BREATHING = "BREATHING";
        public static readonly string FIRE = "FIRE";
        public static readonly string STATIC = "STATIC";
        public static readonly string REACTIVE = "REACTIVE";
        public static readonly string SPECTRUM = "SPECTRUM";
        public static readonly string STARLIGHT = "STARLIGHT";

        /// <summary>
        /// Input starting with a lowercase "0x" is read as hex, so "0x1F" gives 31 and "0xFFFFFFFF"
        /// gives -1; anything else is parsed as decimal in the current culture. Null, empty or
        /// unparsable text, including an uppercase "0X" prefix, yields defaultvalue.
        /// </summary>
        public static int SafeStringToInt(string str, int defaultvalue)
        {
            int result = defaultvalue;
            if (String.IsNullOrEmpty(str)) return result;

            if (str.StartsWith("0x"))
            {
                if (Int32.TryParse(str.Replace("0x", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
                    return result;
            }
            else
            {
                if (Int32.TryParse(str, out result))
                    return result;
            }

            return defaultvalue;
        }

        public static double SafeStringToDouble(string str, double defaultvalue)
        {
            double result = defaultvalue;
            // Parses with NumberStyles.Any under en-US, so "1,234.5" gives 1234.5 whatever the
            // machine culture; null or unparsable text gives defaultvalue.
            if (!Double.TryParse(str, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out result))
                result = defaultvalue;
            return result;
        }

        public static byte SafeStringToByte(string str, byte defaultvalue)
        {
            if (str == null) return defaultvalue;
            byte result = defaultvalue;
            // Only 0 to 255 parse; "256" or "-1" fall back to defaultvalue.
            if (!byte.TryParse(str, out result))
                result = defaultvalue;
            return result;
        }

        public static int SafeXmlToInt(XAttribute attrib, int defaultvalue)
        {
            if (attrib == null) return defaultvalue;

            return SafeStringToInt(attrib.Value, defaultvalue);
        }

        /// <summary>
        /// Only null, empty, "0" and "false" (trimmed, case-insensitive) are false; any other text,
        /// including "no" or whitespace-only input, is true.
        /// </summary>
        public static bool ToBool(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }
            else if (String.Compare(value.Trim(), "0", true) == 0)
            {
                return false;
            }
            else if (String.Compare(value.Trim(), "false", true) == 0)
            {
                return false;
            }

            return true;
        }

        public static string ToString(bool value)
        {
            // Writes "1" or "0", which ToBool reads back to the same value.
            return value ? "1" : "0";
        }

        public static RzColor ToRgbItem(XElement element)
        {
            RzColor rgb = new RzColor();
            if (element != null)
            {
                // The string cast of a missing child element is null, so an absent Red, Green or
                // Blue child becomes 0; a null element leaves the color as constructed.
                rgb.Red = SafeStringToByte((string)element.Element("Red"), 0);
                rgb.Green = SafeStringToByte((string)element.Element("Green"), 0);
                rgb.Blue = SafeStringToByte((string)element.Element("Blue"), 0);
            }
            return rgb;
        }

        public static RzPatternStop ToPatternStop(XElement element)
        {
            if (element != null)
            {
                RzPatternStop item = new RzPatternStop();
                XAttribute markerAttrib = element.Attribute("marker");
                // A marker of "50" becomes a Stop of 0.5; unparsable text maps to -1, giving
                // -0.01, which the check below turns into null. No upper bound is applied, so
                // "150" gives 1.5.
                if (markerAttrib != null && !String.IsNullOrEmpty(markerAttrib.Value))
                {
                    // Convert from 0 - 100% to a floating point number between 0.0 - 1.0
                    item.Stop = (double)SafeStringToInt(markerAttrib.Value, -1) / 100.0D;
                    item.Color = ToRgbItem(element.Element("Color"));
                    if (item.Stop >= 0)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public static RzPresetPattern ToPresetPattern(XElement element)
        {
            if (element != null)
            {
                RzPresetPattern item = new RzPresetPattern();

                // The id attribute must be present and non-empty, otherwise the whole preset is
                // null.
                XAttribute idAttrib = element.Attribute("id");
                if (idAttrib != null && !String.IsNullOrEmpty(idAttrib.Value))
                {
                    item.Id = idAttrib.Value;

                    // Collects "Stop" elements at any depth below the preset; stops that fail to
                    // parse are skipped, and a preset with a valid id is returned even when it has
                    // no stops.
                    var descendants = element.Descendants("Stop");
                    if (descendants.Any())
                    {
                        foreach (XElement e in descendants)
                        {
                            RzPatternStop stop = ToPatternStop(e);
                            if (stop != null)
                            {
                                item.Pattern.Stops.Add(stop);
                            }
                        }
                    }

                    return item;
                }
            }
            return null;
        }

        public static RzPatternItem ToCustomPattern(XElement element)
        {
            if (element != null)
            {
                RzPatternItem item = new RzPatternItem();

                // Unlike presets, custom patterns need no id and look for lowercase "stop"
                // elements, so an element holding only "Stop" children yields an empty pattern.
                var descendants = element.Descendants("stop");
                if (descendants.Any())
                {
                    foreach (XElement e in descendants)
                    {
                        RzPatternStop stop = ToPatternStop(e);
                        if (stop != null)
                        {
                            item.Stops.Add(stop);
                        }
                    }
                }

                return item;
            }
            return null;
        }
    }
}
