/*
 * A serializable RGB triple with an extra flag that marks the value as a null property value. It
 * can only be built through the four-argument constructor, and it offers its own equality and copy
 * methods.
 */
using System;

namespace Ixtelin.Synapse3.Common
{
    [Serializable]
    public class RzRgbItem
    {
        public byte R = 0; //Red value
        public byte G = 0; //Green value
        public byte B = 0; //Blue value
        public bool IsNullPropertyValue = false;

        /// <summary>
        /// Being private, this leaves the four-argument constructor as the only way for other code
        /// to create an instance.
        /// </summary>
        private RzRgbItem() { }
        public RzRgbItem(byte r, byte g, byte b, bool isnullpropertyvalue)
        {
            R = r;
            G = g;
            B = b;
            IsNullPropertyValue = isnullpropertyvalue;
        }

        /// <summary>
        /// Compares only R, G and B, ignoring IsNullPropertyValue; for example, (255,0,0,true)
        /// equals (255,0,0,false). This is an overload, not an override of object.Equals, so == and
        /// collections do not use it, and a null argument throws.
        /// </summary>
        public bool Equals(RzRgbItem value)
        {
            return R == value.R && G == value.G && B == value.B;
        }

        /// <summary>
        /// Unlike Equals, copies the IsNullPropertyValue flag too, so the target takes on the
        /// source's full state.
        /// </summary>
        public void Copy(RzRgbItem value)
        {
            this.R = value.R;
            this.G = value.G;
            this.B = value.B;
            this.IsNullPropertyValue = value.IsNullPropertyValue;
        }
    } /* End of Class */
}
