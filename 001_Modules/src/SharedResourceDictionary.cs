/*
 * Lets several XAML dictionaries that name the same Source share one loaded ResourceDictionary:
 * the first instance for a Uri loads it and records itself in a static cache, and later instances
 * merge that cached dictionary instead of loading it again.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Ixtelin.Synapse3.Common
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        private object SyncRoot = new object();
        private Uri sharedSourceURI;

        public SharedResourceDictionary() { }
        /// <summary>
        /// The getter returns the stored Uri, not base.Source, which stays unset on instances that
        /// merged the cached copy.
        /// </summary>
        public new Uri Source
        {
            get
            {
                return sharedSourceURI;
            }
            set
            {
                lock (SyncRoot)
                {
                    if (sharedSourceURI == value) return;
                    sharedSourceURI = value;
                    if (!SharedDictionaries.ContainsKey(value))
                    {
                        base.Source = value;
                        SharedDictionaries.Add(value, this);
                    }
                    else
                    {
                        MergedDictionaries.Add(SharedDictionaries[value]);
                    }
                }
            }
        }
        private static Dictionary<Uri, ResourceDictionary> SharedDictionaries = new Dictionary<Uri, ResourceDictionary>();
    }
}
