using System;

using Contract.Common;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// User Navigation Model
    /// </summary>
    public class UserNavigationModel : ObservableObjectModel, IEquatable<UserNavigationModel>
    {
        /// <summary>
        /// Backup variable for <see cref="MenuItem"/>
        /// </summary>
        private string menuItem;

        /// <summary>
        /// Backup variable for <see cref="SubMenuItem"/>
        /// </summary>
        private string subMenuItem;

        /// <summary>
        /// Backup variable for <see cref="SubMenuItemIndex"/>
        /// </summary>
        private int subMenuItemIndex;

        /// <summary>
        /// Back up variable for <see cref="IsCurrent"/>
        /// </summary>
        private bool isCurrent;

        /// <summary>
        /// Back up variable for <see cref="DeviceName"/>
        /// </summary>
        private string deviceName;

        /// <summary>
        /// Backup variable for <see cref="SelectedGrid"/>
        /// </summary>
        private string selectedGrid;

        /// <summary>
        /// Backup variable for <see cref="DeviceInfo"/>
        /// </summary>
        private Device device;
        
        /// <summary>
        /// Backup variable of the page visit precedence
        /// </summary>
        private int pageVisitPrecedence;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserNavigationModel()
        {
            // Strings start empty rather than null, so Equals and the setters compare against
            // empty text on a fresh model.
            this.menuItem = string.Empty;
            this.subMenuItem = string.Empty;
            // A new model is current from the start; UserNavigationHistory.AddNode clears the flag
            // on every other node when this one is added.
            this.isCurrent = true;
            this.deviceName = string.Empty;
            this.selectedGrid = string.Empty;
            this.device = null;
            // This goes through the property, but the field is already 0, so no change event fires
            // here.
            this.PageVisitPrecedence = 0;
        }

        /// <summary>
        /// The precedence for the page visit i.e. the page which is visited recently gets PageVisitPrecedence of 1,
        /// the page visited before that gets PageVisitPrecedence of 2 and so on.
        /// </summary>
        public int PageVisitPrecedence
        {
            get
            {
                return this.pageVisitPrecedence;
            }
            set
            {
                // The notifying setters fire only on an actual change and pass both the old and
                // the new value along.
                if (this.pageVisitPrecedence != value)
                {
                    int old = this.pageVisitPrecedence;
                    this.pageVisitPrecedence = value;

                    this.OnPropertyChanged("PageVisitPrecedence", old, value);
                }
            }
        }

        /// <summary>
        /// MenuItem
        /// </summary>
        public string MenuItem
        {
            get
            {
                return this.menuItem;
            }
            set
            {
                if (this.menuItem != value)
                {
                    string old = this.menuItem;
                    this.menuItem = value;

                    this.OnPropertyChanged("MenuItem", old, value);
                }
            }
        }

        /// <summary>
        /// SubMenuItem
        /// </summary>
        public string SubMenuItem
        {
            get
            {
                return this.subMenuItem;
            }
            set
            {
                if (this.subMenuItem != value)
                {
                    string old = this.subMenuItem;
                    this.subMenuItem = value;

                    this.OnPropertyChanged("SubMenuItem", old, value);
                }
            }
        }

        /// <summary>
        /// Name of selected grid
        /// </summary>
        public string SelectedGrid
        {
            get
            {
                return this.selectedGrid;
            }
            set
            {
                if (this.selectedGrid != value)
                {
                    var old = this.selectedGrid;
                    this.selectedGrid = value;

                    this.OnPropertyChanged("SelectedGrid", old, value);
                }
            }
        }

        /// <summary>
        /// Is Current
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                return this.isCurrent;
            }
            set
            {
                if (this.isCurrent != value)
                {
                    bool old = this.isCurrent;
                    this.isCurrent = value;

                    this.OnPropertyChanged("IsCurrent", old, value);
                }
            }
        }

        /// <summary>
        /// Name of the device
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                // Unlike the notifying properties, this setter raises no change event, so a
                // binding to DeviceName is not told when it changes.
                this.deviceName = value;
            }
        }

        /// <summary>
        /// Device Info
        /// </summary>
        public Device DeviceInfo
        {
            get
            {
                return this.device;
            }
            set
            {
                // Also set without a change event. Equals compares this object through
                // Device.Equals when both sides have one.
                this.device = value;
            }
        }

        /// <summary>
        /// Index of the selected sub menu item
        /// </summary>
        public int SubMenuItemIndex
        {
            get
            {
                return this.subMenuItemIndex;
            }
            set
            {
                if (this.subMenuItemIndex != value)
                {
                    int old = this.subMenuItemIndex;
                    this.subMenuItemIndex = value;

                    this.OnPropertyChanged("SubMenuItemIndex", old, value);
                }
            }
        }

        /// <summary>
        /// Indicates whether the current instance is equal to the specified model
        /// </summary>
        /// <param name="other">An object to compare with.</param>
        /// <returns></returns>
        public bool Equals(UserNavigationModel other)
        {
            // Pages match on MenuItem and SubMenuItemIndex only. SubMenuItem, SelectedGrid,
            // IsCurrent and PageVisitPrecedence are ignored, so callers that care about the grid
            // compare it separately.
            bool isEqual = other != null && this.subMenuItemIndex.Equals(other.subMenuItemIndex) && string.Equals(this.menuItem, other.menuItem);

            if (other == null)
            {
                return false;
            }

            // With a device on both sides, the device decides the match and DeviceName is not
            // looked at.
            if (other.DeviceInfo != null && this.DeviceInfo != null)
            {
                return isEqual && other.DeviceInfo.Equals(this.DeviceInfo);
            }

            // A device on one side only never matches.
            if ((other.DeviceInfo == null && this.DeviceInfo != null) || 
                (this.DeviceInfo == null && other.device != null))
            {
                return false;
            }

            // Neither side has a device, so the result falls back to an ordinal DeviceName
            // comparison, where null equals null but not empty text.
            return isEqual && string.Equals(this.DeviceName, other.DeviceName);
        }
    }
}
