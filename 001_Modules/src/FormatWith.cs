/*
 * Fills named placeholders such as {Name} or {Order.Date:d} from an object's properties by
 * rewriting them to numbered placeholders and passing the gathered values to string.Format.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Collections.Generic;

public static class StringHelper
{
    public static string FormatWith(this string format, object source)
    {
        return FormatWith(format, null, source);
    }

    public static string FormatWith(this string format, IFormatProvider provider, object source)
    {
        if (format == null)
            throw new ArgumentNullException("format");

        // The property part accepts letters, digits, underscores, dots and brackets, so paths like
        // Items[0].Name match, and an optional :format suffix is kept.
        Regex r = new Regex(@"(?<start>\{)+(?<property>[\w\.\[\]]+)(?<format>:[^}]+)?(?<end>\})+",
          RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        List<object> values = new List<object>();
        string rewrittenFormat = r.Replace(format, delegate (Match m)
        {
            Group startGroup = m.Groups["start"];
            Group propertyGroup = m.Groups["property"];
            Group formatGroup = m.Groups["format"];
            Group endGroup = m.Groups["end"];

            // A placeholder written as {0} takes the source object itself rather than looking up a
            // property.
            values.Add((propertyGroup.Value == "0")
              ? source
              : DataBinder.Eval(source, propertyGroup.Value));

            // Each match gets its value's list index, so {Price:C} as the second match becomes
            // {1:C}.
            return new string('{', startGroup.Captures.Count) + (values.Count - 1) + formatGroup.Value
              + new string('}', endGroup.Captures.Count);
        });

        return string.Format(provider, rewrittenFormat, values.ToArray());
    }
}
