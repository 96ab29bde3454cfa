/*
 * Represents one LED cell by grid row and column, with selection and mapping flags, a colour and
 * an arbitrary effect object. It also has constructors and a DeepCopy that DeviceInfo uses when
 * cloning LED lists.
 */
using System;
using System.Windows.Media;

namespace Ixtelin.Synapse3.Common
{
    public class DeviceLED
    {
        public int Row
        {
            get; set;
        }

        public int Column
        {
            get; set;
        }

        public bool IsSelected
        {
            get; set;
        }

        public bool IsMapped
        {
            get; set;
        }

        public Color AssignedColor
        {
            get; set;
        }

        public object AssignedEffect
        {
            get; set;
        }

        /// <summary>
        /// The default LED sits at 0,0, unmapped, with a placeholder object as its effect so
        /// DeepCopy has a non-null effect to copy. The two-coordinate constructor instead marks the
        /// LED as mapped.
        /// </summary>
        public DeviceLED()
        {
            Row = 0;
            Column = 0;
            IsMapped = false;
            AssignedEffect = new Object();
        }

        public DeviceLED(int row, int column, object assignedEffect)
        {
            Row = row;
            Column = column;
            IsMapped = true;
            AssignedEffect = assignedEffect;
        }

        public DeviceLED(int row, int column, object assignedEffect, bool isSelected, bool isMapped)
        {
            Row = row;
            Column = column;
            IsSelected = isSelected;
            IsMapped = isMapped;
            AssignedEffect = assignedEffect;
        }

        public DeviceLED DeepCopy()
        {
            DeviceLED deviceLED = new DeviceLED();
            deviceLED.Row = this.Row;
            deviceLED.Column = this.Column;
            deviceLED.IsSelected = this.IsSelected;
            deviceLED.IsMapped = this.IsMapped;
            deviceLED.AssignedColor = this.AssignedColor;
            // Color is a value type and is copied by assignment, while the effect is copied
            // through a DeepCopy call on object.
            deviceLED.AssignedEffect = this.AssignedEffect.DeepCopy();
            return deviceLED;
        }
    }
}
