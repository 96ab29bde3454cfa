/*
 * Event argument types that carry a property name plus extra data. The changing variants add a
 * Cancel flag and, in the generic form, the old and proposed values. The generic changed variant
 * records the previous and current values.
 */
using System.ComponentModel;

namespace Ixtelin.Synapse3.Common
{
    public class PropertyChangingCancelEventArgs : PropertyChangingEventArgs
    {
        /// <summary>
        /// Handlers may set this to true; the type does not act on it, so it only has an effect if
        /// the code raising the event reads it afterwards.
        /// </summary>
        public bool Cancel { get; set; }

        public PropertyChangingCancelEventArgs(string propertyName)
            : base(propertyName)
        {

        }
    }

    public class PropertyChangingCancelEventArgs<T> : PropertyChangingCancelEventArgs
    {
        public T OriginalValue { get; private set; }
        public T NewValue { get; private set; }

        public PropertyChangingCancelEventArgs(string propertyName, T originalValue, T newValue)
            : base(propertyName)
        {
            this.OriginalValue = originalValue;
            this.NewValue = newValue;
        }
    }

    /// <summary>
    /// Both values are set only through the constructor, so handlers see the pair exactly as the
    /// raiser passed it.
    /// </summary>
    public class PropertyChangedEventArgs<T> : PropertyChangedEventArgs
    {
        public T PreviousValue { get; private set; }
        public T CurrentValue { get; private set; }

        public PropertyChangedEventArgs(string propertyName, T previousValue, T currentValue)
            : base(propertyName)
        {
            PreviousValue = previousValue;
            CurrentValue = currentValue;
        }
    }
}
