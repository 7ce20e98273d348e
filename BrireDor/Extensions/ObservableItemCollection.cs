/*
 * Adds bulk operations to ObservableCollection that edit the underlying Items list directly. Each
 * call raises one CollectionChanged event: Reset after SetRange and a multi-item Add after
 * AddRange. Subclasses override both methods to sort the range before calling these.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BrireDor.Extensions
{
    public class ObservableItemCollection<T> : ObservableCollection<T>
    {
        public virtual void SetRange(IEnumerable<T> range)
        {
            if (range == null) { throw new ArgumentNullException("range"); }

            Items.Clear();
            foreach (var item in range.ToList()) {
                Items.Add(item);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public virtual void AddRange(IEnumerable<T> range)
        {
            if (range == null) { throw new ArgumentNullException("range"); }

            var items = range.ToList();
            // The added items start at the old Count. Example: adding three items to five raises
            // one Add event at index 5 that lists all three.
            var startingIndex = Items.Count;
            foreach (var item in items) {
                Items.Add(item);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, items, startingIndex));
        }
    }
}
