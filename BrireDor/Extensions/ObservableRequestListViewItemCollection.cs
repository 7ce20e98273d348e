/*
 * Keeps request list items, for any Request subtype, newest first by the model's Created value
 * before the base bulk set or append.
 */
using System.Collections.Generic;
using System.Linq;
using BrireDor.Models;

namespace BrireDor.Extensions
{
    public class ObservableRequestListViewItemCollection<T> : ObservableItemCollection<ListViewItem<T>> where T : Request
    {
        public override void SetRange(IEnumerable<ListViewItem<T>> range)
        {
            var items = range.OrderByDescending(item => item.Model.Created);
            base.SetRange(items);
        }

        public override void AddRange(IEnumerable<ListViewItem<T>> range)
        {
            // Only the incoming batch is sorted before it is appended after the existing items.
            var items = range.OrderByDescending(item => item.Model.Created);
            base.AddRange(items);
        }

    }
}
