/*
 * Runs every insert, replace, remove, move and clear of the collection under one private lock, so
 * two such changes can't interleave.
 */
using System.Collections.ObjectModel;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// An observable collection whose changes may come from several threads (hub callbacks) at once.
    /// </summary>
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The base methods raise CollectionChanged inside these overrides, so handlers run while
        /// the lock is held. Reads, indexing and enumeration take no lock.
        /// </summary>
        private readonly object _syncObject = new object();

        protected override void InsertItem(int index, T item)
        {
            lock (_syncObject)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void SetItem(int index, T item)
        {
            lock (_syncObject)
            {
                base.SetItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (_syncObject)
            {
                base.RemoveItem(index);
            }
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (_syncObject)
            {
                base.MoveItem(oldIndex, newIndex);
            }
        }

        protected override void ClearItems()
        {
            lock (_syncObject)
            {
                base.ClearItems();
            }
        }
    }
}
