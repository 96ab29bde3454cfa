using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Descriptor for each color gradient step (for static and animated patterns)
    /// </summary>
    [Serializable]
    public class RzPatternStop
    {
        public RzPatternStop()
        {
            // Starts at the even-distribution sentinel so a stop given no position is not pinned
            // to 0.0.
            this.Stop = -1.0;
        }

        public Contract.Common.RzColor Color { get; set; }

        /// <summary>
        /// A position of this gradient stop (from 0.0 to 1.0). Pass -1.0 for evenly distributing
        /// </summary>
        public double Stop { get; set; }
    }

    /// <summary>
    /// Collection of gradient steps (for static and animated patterns)
    /// </summary>
    public class RzPatternItem
    {
        public RzPatternItem()
        {

        }

        /// <summary>
        /// Exposed with no setter, so callers edit this list in place and it is never null.
        /// </summary>
        List<RzPatternStop> _Stops = new List<RzPatternStop>() { };
        public List<RzPatternStop> Stops
        {
            get { return _Stops; }
        }

        /// <summary>
        /// True only with zero stops; a single stop counts as not empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return this._Stops.Count == 0; }
        }
    }
}
