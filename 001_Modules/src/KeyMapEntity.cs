/*
 * Holds an id, a name, a DPAD mode string, an integer index, and two flags that mark an entry as
 * an add button or a separator. Each setter compares the new value with the stored one. Only when
 * they differ does it store the value and call the inherited OnPropertyChanged with the property
 * name, old value and new value. Listeners therefore get no notice for an assignment that changes
 * nothing.
 */
using System;

namespace Ixtelin.Synapse3.Common
{
    public class KeyMapEntity : ObservableObjectModel
    {
        #region Member Variables
        private Guid id;
        private string name;
        private string dpadMode;
        private int index;
        private bool isAddBtn;
        private bool isSeperator;
        #endregion
        #region Properties
        public Guid Id
        {
            get { return id; }
            set
            {
                // Guids compare by value, so assigning an equal Guid raises no notification.
                if (id != value)
                {
                    // The previous value is saved before the field is overwritten, so handlers
                    // receive both the old and the new value.
                    var old_value = id;
                    id = value;
                    this.OnPropertyChanged<Guid>("Id", old_value, value);
                }
            }
        }
        // Name of the key
        public string Name
        {
            get { return name; }
            set
            {
                // The string != operator compares contents. A different instance with the same
                // text, or null replacing null, raises no notification.
                if (name != value)
                {
                    var old_value = name;
                    name = value;
                    this.OnPropertyChanged<string>("Name", old_value, value);
                }
            }
        }
        public string DPADMode
        {
            get { return dpadMode; }
            set
            {
                if (dpadMode != value)
                {
                    var old_value = dpadMode;
                    dpadMode = value;
                    this.OnPropertyChanged<string>("DPADMode", old_value, value);
                }
            }
        }
        public int Index
        {
            get { return index; }
            set
            {
                // Any int is accepted, including negative values, because no range is checked.
                if (index != value)
                {
                    var old_value = index;
                    index = value;
                    this.OnPropertyChanged<int>("Index", old_value, value);
                }
            }
        }
        // Is addBtn
        public bool IsAddBtn
        {
            get { return isAddBtn; }
            set
            {
                if (isAddBtn != value)
                {
                    var old_value = isAddBtn;
                    isAddBtn = value;
                    this.OnPropertyChanged<bool>("IsAddBtn", old_value, value);
                }
            }
        }
        // Is seperator
        public bool IsSeperator
        {
            get { return isSeperator; }
            set
            {
                if (isSeperator != value)
                {
                    var old_value = isSeperator;
                    isSeperator = value;
                    this.OnPropertyChanged<bool>("IsSeperator", old_value, value);
                }
            }
        }
        #endregion
    }
}
