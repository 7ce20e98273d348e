/*
 * Orders contact list items with selected ones first, then alphabetically by the model's Name,
 * before the base bulk set or append.
 */
using System.Collections.Generic;
using System.Linq;
using BrireDor.Models;

namespace BrireDor.Extensions
{
    public class ObservableContactListViewItemCollection : ObservableItemCollection<ListViewItem<Contact>>
    {

        public override void SetRange(IEnumerable<ListViewItem<Contact>> range)
        {
            // Example: unselected "B", selected "C" and unselected "A" become C, A, B. AddRange
            // sorts only the incoming batch.
            var items = range.OrderBy(item => item.IsSelected ? 0 : 1)
                                      .ThenBy(item => item.Model.Name);
            base.SetRange(items);
        }

        public override void AddRange(IEnumerable<ListViewItem<Contact>> range)
        {
            var items = range.OrderBy(item => item.IsSelected ? 0 : 1)
                                     .ThenBy(item => item.Model.Name);
            base.AddRange(items);
        }
    }

}
