/*
 * Joins only an element's own direct text nodes, so <a>x<b>y</b>z</a> gives "xz".
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Ixtelin.Synapse3.Common
{
    public static class RzExtensions
    {
        public static string ShallowValue(this XElement xe)
        {
            return xe.Nodes().OfType<XText>()
                .Aggregate(new StringBuilder(), (s, c) => s.Append(c.Value), s => s.ToString());
        }
    }
}
