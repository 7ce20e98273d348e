/*
 * Keeps compliment list items newest first by their model's Created value before handing them to
 * the base bulk operations.
 */
using System.Collections.Generic;
using System.Linq;
using BrireDor.Models;
 
namespace BrireDor.Extensions
{
    public class ObservableComplimentListViewItemCollection : ObservableItemCollection<ListViewItem<Compliment>>
    {
        public override void SetRange(IEnumerable<ListViewItem<Compliment>> range)
        {
            var items = range.OrderByDescending(item => item.Model.Created);
            base.SetRange(items);
        }

        public override void AddRange(IEnumerable<ListViewItem<Compliment>> range)
        {
            // Only the new batch is sorted and then appended after the existing items. The overall
            // order holds only if each batch is older than what the collection already holds.
            var items = range.OrderByDescending(item => item.Model.Created);
            base.AddRange(items);
        }

    }
}
