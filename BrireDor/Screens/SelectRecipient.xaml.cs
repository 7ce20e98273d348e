/*
 * Presents a modal contact picker that holds one chosen contact at a time. allGroupItems keeps the
 * full data, filteredGroupItems is what PeopleListView shows, and selectedItems feeds the strip of
 * chosen contacts. Both collections share the same item objects, so IsSelected flags stay
 * consistent across them. SetSelectedContactsVisibility keeps the strip's visibility and the
 * Choose button's state in step with selectedItems. Choose hands the selected contact to Delegate
 * and closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Services.DataProviders;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens
{
    [XamlCompilation(XamlCompilationOptions.SkipDefaultCompilation)]
    public partial class SelectRecipient : BasePage
    {
        /// <summary>
        /// Unfiltered groups; after loading, index 0 is the single colleague group.
        /// </summary>
        ObservableCollection<SelectReceiverGroup> allGroupItems = new ObservableCollection<SelectReceiverGroup>();
        /// <summary>
        /// Rebuilt on every search change from the items in allGroupItems, never from copies.
        /// </summary>
        ObservableCollection<SelectReceiverGroup> filteredGroupItems = new ObservableCollection<SelectReceiverGroup>();
        /// <summary>
        /// After any tap this holds one item, because PeopleListView_ItemTapped removes the
        /// previous entry before adding.
        /// </summary>
        ObservableCollection<ListViewItem<Contact>> selectedItems = new ObservableCollection<ListViewItem<Contact>>();

        /// <summary>
        /// Null unless a contact was passed in, in which case it holds exactly that one.
        /// </summary>
        List<Contact> preSelectedContacts;

        public ISelectRecipientDelegate Delegate { get; set; }

        public SelectRecipient(bool isFromGiveFeeBack = false, Contact selectedContact = null)
        {
            InitializeComponent();
            if (isFromGiveFeeBack)
            {
                EntrySearch.Placeholder = Translations.Translations.Label_SerachColleague;
            }
            if (selectedContact != null)
            {
                preSelectedContacts = new List<Contact>() { selectedContact };
            }

            On<iOS>().SetUseSafeArea(true);
            // Wires the handlers here rather than in OnAppearing, so repeated appearances don't
            // attach them twice.
            SetTheData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, but LoadContacts fills the lists only the first time.
            LoadContacts();

            // Posting the focus call queues it on the main thread instead of running it inline
            // during OnAppearing.
            Device.BeginInvokeOnMainThread(() => { EntrySearch.Focus(); });
        }

        private void SetTheData()
        {
            // event handlers
            ButtonCancel.Clicked += ButtonCancel_Clicked;
            EntrySearch.TextChanged += EntrySearch_TextChanged;

            PeopleListView.ItemTapped += PeopleListView_ItemTapped;
            SelectedPeopleListView.ItemTapped += SelectedPeopleListView_ItemTapped;
            ButtonChoose.Clicked += ButtonChoose_Clicked;

            // set data
            PeopleListView.ItemsSource = filteredGroupItems;
            SelectedPeopleListView.ItemsSource = selectedItems;

            // The button starts disabled because nothing is selected yet.
            SetBottomButtonState(false);
        }

        async void LoadContacts()
        {
            var contacts = await new ContactDataProvider().GetAll();
            // Skips a null or empty result and any load after the first, so returning to this page
            // with contacts already loaded leaves the lists and selection unchanged.
            if (contacts?.Count > 0 && allGroupItems.Count == 0)
            {
                // First Item = Colleague
                allGroupItems.Add(new SelectReceiverGroup(Translations.Translations.LabelColleague, "C"));

                foreach (var contact in contacts)
                {
                    var item = ListViewItem<Contact>.FromContact(contact);
                    if (preSelectedContacts != null)
                    {
                        // CHECK if the contact is pre-selected.
                        if (preSelectedContacts.Where(S => S.Id == contact.Id).FirstOrDefault() != null)
                        {
                            item.IsSelected = true;
                            selectedItems.Add(item);
                        }
                    }
                    // Called inside the loop so a preselected contact immediately shows the strip
                    // and enables Choose.
                    SetSelectedContactsVisibility();
                    allGroupItems[0].Add(item);
                }
                // Initial data
                filteredGroupItems.Add(allGroupItems[0]);
            }
        }

        /// <summary>
        /// Builds a flat, ungrouped item list with no preselection; it is virtual so subclasses can
        /// supply other items.
        /// </summary>
        protected virtual async System.Threading.Tasks.Task<Collection<ListViewItem<Contact>>> GetListViewItems()
        {
            var contacts = await new ContactDataProvider().GetAll();
            var items = new Collection<ListViewItem<Contact>>();
            foreach (var contact in contacts)
                items.Add(ListViewItem<Contact>.FromContact(contact));

            return items;
        }

        //=====================================
        // Events
        //=====================================
        void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Case-insensitive match on title or subtitle; for example, "an" keeps "Anna". Groups
            // with no matches are dropped, and empty text keeps every item, since Contains("") is
            // true.
            filteredGroupItems.Clear();
            for (int j = 0; j < allGroupItems.Count; j++)
            {
                var filteredItems = new ObservableCollection<ListViewItem<Contact>>();
                for (int i = 0; i < allGroupItems[j].Count; i++)
                {
                    var item = allGroupItems[j][i];

                    if (item.Title.ToLower().Contains(e.NewTextValue.ToLower()) ||
                        (!String.IsNullOrEmpty(item.Subtitle) &&
                        item.Subtitle.ToLower().Contains(e.NewTextValue.ToLower())))
                    {
                        filteredItems.Add(item);
                    }
                }
                if (filteredItems.Count > 0)
                {
                    // A new group is made with the same title and short name, so filtering never
                    // alters the groups in allGroupItems.
                    filteredGroupItems.Add(new SelectReceiverGroup(allGroupItems[j].Title, allGroupItems[j].ShortName));

                    foreach (var filteredItem in filteredItems)
                    {
                        filteredGroupItems[filteredGroupItems.Count - 1].Add(filteredItem);
                    }
                }

            }
        }

        protected void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Expects the tapped StackLayout's first gesture recognizer to carry the contact's ID as a
        /// string CommandParameter. The matched entry is removed from the strip and its flag is
        /// cleared.
        /// </summary>
        void DeleteContact_Tapped(object sender, EventArgs e)
        {
            TapGestureRecognizer gr = ((StackLayout)sender).GestureRecognizers[0] as TapGestureRecognizer;
            if (gr.CommandParameter != null)
            {
                var SenderID = (string)gr.CommandParameter;
                var foundItem = selectedItems.Where(FA => FA.ID == SenderID).FirstOrDefault();

                if (foundItem != null)
                {
                    selectedItems.Remove(foundItem);
                    foundItem.IsSelected = false;
                    SetSelectedContactsVisibility();
                }
            }
        }

        void SetSelectedContactsVisibility()
        {
            SelectedItemsDividerView.IsVisible = SelectedPeopleLayout.IsVisible = selectedItems.Count > 0;
            SetBottomButtonState(selectedItems.Count > 0);
        }

        protected virtual void PeopleListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            PeopleListView.SelectedItem = null;
            var selectedItem = (ListViewItem<Contact>)e.Item;

            // Keeps single selection: the previous choice is unflagged and removed before the new
            // one is added.
            if (selectedItems.Count > 0)
            {
                selectedItems[0].IsSelected = false;
                selectedItems.Remove(selectedItems[0]);
            }

            // Scroll to Added item and set selection on all lists
            selectedItems.Add(selectedItem);
            SelectedPeopleListView.ScrollTo(selectedItem, ScrollToPosition.End, true);
            SetSelectedContactsVisibility();

            foreach (var group in allGroupItems)
            {
                var foundItem = group.Where(G => G.ID == selectedItem.ID).FirstOrDefault();
                if (foundItem != null)
                {
                    // Because the filtered groups hold the same objects, the found item is the
                    // tapped one. The toggle turns it on after the step above cleared any old
                    // flag; re-tapping the current choice clears it there, then toggles it back to
                    // true.
                    foundItem.IsSelected = !foundItem.IsSelected;
                    break;
                }
            }
        }

        void SelectedPeopleListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SelectedPeopleListView.SelectedItem = null;
        }

        void ButtonChoose_Clicked(object sender, EventArgs e)
        {
            // The tag, not IsEnabled, marks the button as usable, so the check is done here.
            if (Delegate != null && string.Equals(BindableProperties.GetTag(ButtonChoose), "Enabled"))
            {
                // The "Enabled" tag is set only while selectedItems is non-empty, so index 0
                // exists here.
                var selectedListItems = selectedItems[0];
                if (selectedListItems != null && selectedListItems.Model != null)
                {
                    List<Contact> newlySelectedContacts = new List<Contact>()
                    {
                        selectedListItems.Model,
                    };
                    Delegate.ContactsSelected(newlySelectedContacts);
                    // Reuses the cancel handler to close the modal once the delegate has the
                    // contact.
                    ButtonCancel_Clicked(sender, e);
                }
            }
        }

        #region Helpers
        /// <summary>
        /// Only the tag and the colour change; the button stays tappable, and ButtonChoose_Clicked
        /// relies on the tag.
        /// </summary>
        void SetBottomButtonState(bool isEnable)
        {
            if (isEnable)
            {
                BindableProperties.SetTag(ButtonChoose, "Enabled");
                ButtonChoose.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
            }
            else
            {
                BindableProperties.SetTag(ButtonChoose, "Disabled");
                ButtonChoose.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["DisabledButtonColor"];
            }
        }
        #endregion
    }
}
