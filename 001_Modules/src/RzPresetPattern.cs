/*
 * Pairs a string Id with a gradient pattern that starts out empty, not null.
 */
namespace Ixtelin.Synapse3.Common
{
    public class RzPresetPattern
    {
        public string Id = "";
        public RzPatternItem Pattern = new RzPatternItem();
    }
}
