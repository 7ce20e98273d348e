/*
 * A titled, short-named group of contact list items, usable as one group in a grouped list. The
 * first constructor starts with the given items copied into the collection, the second starts
 * empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrireDor.Models
{
    public class SelectReceiverGroup : ObservableCollection<ListViewItem<Contact>>
    {
        public string Title { get; set; }
        public string ShortName { get; set; }

        public SelectReceiverGroup(string title, string shortName, List<ListViewItem<Contact>> itemsCollection) : base(itemsCollection)
        {
            this.Title = title;
            this.ShortName = shortName;
        }

        public SelectReceiverGroup(string title, string shortName) : base()
        {
            this.Title = title;
            this.ShortName = shortName;
        }
    }
}
