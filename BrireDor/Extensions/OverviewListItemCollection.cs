/*
 * Keeps overview list items newest first by their model's Created value. SetRange sorts the whole
 * new content, while AddRange sorts only the appended batch.
 */
using System.Collections.Generic;
using System.Linq;
using BrireDor.Models;

namespace BrireDor.Extensions
{
    public class OverviewListItemCollection : ObservableItemCollection<ListViewItem<OverviewItem>>
    {
        public override void SetRange(IEnumerable<ListViewItem<OverviewItem>> range)
        {
            // Every item needs a non-null Model to supply the sort key.
            var items = range.OrderByDescending(item => item.Model.Created);
            base.SetRange(items);
        }

        public override void AddRange(IEnumerable<ListViewItem<OverviewItem>> range)
        {
            var items = range.OrderByDescending(item => item.Model.Created);
            base.AddRange(items);
        }
    }
}
