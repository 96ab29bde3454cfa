/*
 * Base class for bindable models that raises PropertyChanging and PropertyChanged. Derived setters
 * can call OnPropertyChanging to let subscribers veto a change. They then call an
 * OnPropertyChanged overload to announce it, with either the old and new values or just the name.
 * VerifyPropertyName checks names against the object's public properties in debug builds only, and
 * none of the raisers here call it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Ixtelin.Synapse3.Common
{
    public abstract class ObservableObjectModel : INotifyPropertyChanging, INotifyPropertyChanged
    {
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Warns the developer if this object does not have a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public virtual void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object. 
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // ThrowOnInvalidPropertyName is false unless a subclass overrides it, so by
                // default a bad name only triggers a debug assertion.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Returns true when nobody listens. Otherwise all handlers share one args object, and the
        /// change is allowed only if Cancel is false after the last handler has run.
        /// </summary>
        protected bool OnPropertyChanging<T>(string propertyName, T originalValue, T newValue)
        {
            PropertyChangingEventHandler ev = this.PropertyChanging;

            if (ev != null)
            {
                var e = new PropertyChangingCancelEventArgs<T>(propertyName, originalValue, newValue);
                ev(this, e);
                return !e.Cancel;
            }

            return true;
        }

        /// <summary>
        /// Handlers receive args built from the name plus the previous and current values.
        /// </summary>
        protected void OnPropertyChanged<T>(string propertyName, T previousValue, T currentValue)
        {
            PropertyChangedEventHandler ev = this.PropertyChanged;

            if (ev != null)
                ev(this, new PropertyChangedEventArgs<T>(propertyName, previousValue, currentValue));
        }

        /// <summary>
        /// T is not used; this overload sends the same plain event as the one below.
        /// </summary>
        protected void OnPropertyChanged<T>(string propertyName)
        {
            PropertyChangedEventHandler ev = this.PropertyChanged;

            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// With no argument, the calling member's name is filled in, so a property setter can
        /// simply call OnPropertyChanged().
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler ev = this.PropertyChanged;

            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
