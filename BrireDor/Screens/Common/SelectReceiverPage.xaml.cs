/*
 * Presents a modal picker of grouped teams and contacts, used either to share a feedback item with
 * the chosen receivers or to hand the chosen contacts back to a caller. The constructor used picks
 * the mode: the feedback one loads teams and colleagues not already shared with and posts a share
 * request per receiver on confirm. The other preselects the given contacts, lists those without an
 * Id as externals, and passes the selection to a callback. allGroupItems keeps the full grouped
 * list, filteredGroupItems is what the list shows and is rebuilt from it on each search change,
 * and selectedItems feeds the selected strip and enables the bottom button.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrireDor.Models;
using BrireDor.Services;
using BrireDor.ValidationRules;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace BrireDor.Screens.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectReceiverPage : BasePage
    {
        /// <summary>
        /// Full grouped list; searching never removes from it, only rebuilds filteredGroupItems
        /// from it.
        /// </summary>
        List<SelectReceiverGroup> allGroupItems = new List<SelectReceiverGroup>();
        /// <summary>
        /// Bound to PeopleListView in SetTheData, so clearing and refilling it redraws the list.
        /// </summary>
        ObservableCollection<SelectReceiverGroup> filteredGroupItems = new ObservableCollection<SelectReceiverGroup>();
        /// <summary>
        /// The load methods add the same item instance here and to its group, so later Contains and
        /// Remove calls match what the list shows.
        /// </summary>
        ObservableCollection<ListViewItem<Contact>> selectedItems = new ObservableCollection<ListViewItem<Contact>>();

        Models.Feedback feedback;
        List<Contact> preSelectedContacts;

        /// <summary>
        /// Only set by the chooser constructor; ButtonChoose_Clicked tests it to decide between
        /// returning contacts and sharing feedback.
        /// </summary>
        Action<List<Contact>> OnContactsSelected;
        Action OnFeedbackShared;
        /// <summary>
        /// Turned false only by the chooser constructor, which is the only mode where typed email
        /// addresses can become external entries.
        /// </summary>
        private bool isToShareFeedback = true;
        /// <summary>
        /// Cleared before each share batch; any failed FeedbackShare call stores its result here,
        /// so after the batch it holds the failure written last.
        /// </summary>
        RequestResult errorResult;
        /// <summary>
        /// Created only in the chooser constructor; the search handler calls it only when
        /// isToShareFeedback is false, so the feedback mode never reads it.
        /// </summary>
        StringValidator EmailValidator;

        public SelectReceiverPage(Models.Feedback feedback, Action OnFeedbackShared)
        {
            InitializeComponent();

            this.feedback = feedback;
            this.OnFeedbackShared = OnFeedbackShared;
            // Contacts already shared with are left out of the colleague list by
            // LoadShareFeedbackData.
            this.preSelectedContacts = feedback.SharedWithContacts;

            ButtonChoose.Text = Translations.Translations.Label_share;
            Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>()
                        .UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            // Binds the lists and disables the button before the async load starts filling the
            // collections.
            SetTheData();
            // Async void: runs to its first await and the constructor returns while data is still
            // loading.
            LoadShareFeedbackData();
        }

        public SelectReceiverPage(List<Contact> preSelectedContacts, Action<List<Contact>> OnContactsSelected, string hint)
        {
            InitializeComponent();

            this.preSelectedContacts = preSelectedContacts;
            this.OnContactsSelected = OnContactsSelected;

            EntrySearch.Placeholder = hint;
            isToShareFeedback = false;
            Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>()
                        .UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            SetTheData();
            LoadChooseContactsData();
            EmailValidator = new StringValidator(RegexValidationRule.EmailRule());

        }

        private void SetTheData()
        {
            ButtonCancel.Clicked += ButtonCancel_Clicked;
            EntrySearch.TextChanged += EntrySearch_TextChanged;
            PeopleListView.ItemTapped += PeopleListView_ItemTapped;
            SelectedPeopleListView.ItemTapped += SelectedPeopleListView_ItemTapped;
            ButtonChoose.Clicked += ButtonChoose_Clicked;

            PeopleListView.ItemsSource = filteredGroupItems;
            SelectedPeopleListView.ItemsSource = selectedItems;

            // The button starts disabled until something is selected.
            SetBottomButtonState(false);
        }

        private async void LoadShareFeedbackData()
        {
            var contactsTask = new Services.DataProviders.ContactDataProvider().GetAll();
            var groupsTask = new Services.DataProviders.GroupDataProvider().GetAll();

            // Both requests run concurrently; the sections are built only after both finish.
            await Task.WhenAll(groupsTask, contactsTask);

            // The teams section is added only when at least one group came back; its items are not
            // built with FromContact and get no Model here, which ButtonChoose_Clicked uses to
            // send them as a group.
            if (groupsTask?.Result?.Count > 0)
            {
                allGroupItems.Add(new SelectReceiverGroup(Translations.Translations.LabelTeams, "T"));
                foreach (var groupItem in groupsTask.Result)
                {
                    ListViewItem<Contact> ci = new ListViewItem<Contact>();
                    ci.ID = groupItem.Id;
                    ci.Title = groupItem.Name;
                    ci.ImageURL = "icon_group";
                    // Adds to the last group, i.e. the section created just above.
                    allGroupItems[allGroupItems.Count - 1].Add(ci);
                }
            }
            if (contactsTask.Result?.Count > 0)
            {
                allGroupItems.Add(new SelectReceiverGroup(Translations.Translations.LabelColleague, "C"));
                foreach (var contactItem in contactsTask.Result)
                {
                    // A contact whose Id equals any preselected contact's Id is skipped, e.g. with
                    // contacts A, B, C already shared with B, only A and C are listed.
                    if (preSelectedContacts == null || preSelectedContacts.Where(S => S.Id == contactItem.Id).FirstOrDefault() == null)
                        allGroupItems[allGroupItems.Count - 1].Add(ListViewItem<Contact>.FromContact(contactItem));
                }
            }

            // The visible list is filled only once all sections are built.
            for (int i = 0; i < allGroupItems.Count; i++)
            {
                filteredGroupItems.Add(allGroupItems[i]);
            }
        }

        private async void LoadChooseContactsData()
        {
            var contactsData = await new Services.DataProviders.ContactDataProvider().GetAll();
            // With no contacts returned nothing is shown, not even the preselected externals.
            if (contactsData?.Count > 0)
            {
                // Preselected contacts with a null or empty Id are the externals; they go in their
                // own section first and start out selected.
                List<Contact> externalContactItems = this.preSelectedContacts?.Where(PC => string.IsNullOrEmpty(PC.Id))?.ToList();
                if (externalContactItems?.Count > 0)
                {
                    allGroupItems.Add(new SelectReceiverGroup(Translations.Translations.Label_Externals, "E"));
                    foreach (var contactItem in externalContactItems)
                    {
                        ListViewItem<Contact> ci = ListViewItem<Contact>.FromContact(contactItem);
                        ci.IsSelected = true;
                        selectedItems.Add(ci);
                        allGroupItems[allGroupItems.Count - 1].Add(ci);
                    }
                }
                allGroupItems.Add(new SelectReceiverGroup(Translations.Translations.LabelColleague, "C"));
                foreach (var contactItem in contactsData)
                {
                    ListViewItem<Contact> ci = ListViewItem<Contact>.FromContact(contactItem);
                    // Preselected colleagues are matched by Id and added to the selected strip as
                    // well as their section.
                    if (this.preSelectedContacts != null && this.preSelectedContacts.Where(S => S.Id == contactItem.Id).FirstOrDefault() != null)
                    {
                        ci.IsSelected = true;
                        selectedItems.Add(ci);
                    }
                    // Refreshes the strip visibility and button state from the current
                    // selectedItems count on each iteration.
                    SetSelectedContactsVisibility();
                    allGroupItems[allGroupItems.Count - 1].Add(ci);
                }

                for (int i = 0; i < allGroupItems.Count; i++)
                {
                    filteredGroupItems.Add(allGroupItems[i]);
                }
            }
        }

        private void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change rebuilds the visible list from allGroupItems; empty text restores every
            // section unchanged.
            filteredGroupItems.Clear();
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                for (int i = 0; i < allGroupItems.Count; i++)
                {
                    filteredGroupItems.Add(allGroupItems[i]);
                }
            }
            else
            {
                bool isSearchResultFound = false;
                var searchString = e.NewTextValue.ToLower();
                for (int i = 0; i < allGroupItems.Count; i++)
                {
                    // Case-insensitive substring match on Title or a non-empty Subtitle, e.g.
                    // "ann" matches "Joanna"; only sections with matches are shown, as new groups
                    // holding the matching items.
                    var groupChoose = allGroupItems[i].Where(A => A.Title.ToLower().Contains(searchString) || (!String.IsNullOrEmpty(A.Subtitle) && A.Subtitle.ToLower().Contains(searchString)))?.ToList();
                    if (groupChoose?.Count > 0)
                    {
                        filteredGroupItems.Add(new SelectReceiverGroup(allGroupItems[i].Title, allGroupItems[i].ShortName, groupChoose));
                        isSearchResultFound = true;
                    }
                }

                // In chooser mode, when nothing matches and the text is a valid email, a temporary
                // externals section offers it as a new contact; it exists only in the filtered
                // list until tapped.
                if (!isToShareFeedback && !isSearchResultFound && EmailValidator.Validate(EntrySearch.Text))
                {
                    filteredGroupItems.Add(new SelectReceiverGroup(Translations.Translations.Label_Externals, "E"));
                    filteredGroupItems[filteredGroupItems.Count - 1].Add(ListViewItem<Contact>.FromContact(new Contact
                    {
                        Name = EntrySearch.Text,
                        Email = EntrySearch.Text,
                        AvatarURI = "Avatar_email"
                    }));
                }
            }
        }

        void DeleteContact_Tapped(object sender, EventArgs e)
        {
            // Expects the tapped layout's first gesture recognizer to be a TapGestureRecognizer
            // whose CommandParameter carries the list item.
            var g = ((StackLayout)sender).GestureRecognizers[0] as TapGestureRecognizer;

            if (g.CommandParameter != null)
            {
                var contact = g.CommandParameter as ListViewItem<Contact>;
                if (contact != null)
                {
                    selectedItems.Remove(contact);
                    contact.IsSelected = false;
                    SetSelectedContactsVisibility();
                }
            }
        }

        private void SetSelectedContactsVisibility()
        {
            // The strip and its divider show, and the button enables, exactly when something is
            // selected.
            SelectedItemsDividerView.IsVisible = SelectedPeopleLayout.IsVisible = selectedItems.Count > 0;
            SetBottomButtonState(selectedItems.Count > 0);
        }

        private void PeopleListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the native selection lets the same row be tapped again to toggle it.
            PeopleListView.SelectedItem = null;
            var selectedItem = (ListViewItem<Contact>)e.Item;

            if (selectedItems.Contains(selectedItem))
            {
                selectedItems.Remove(selectedItem);
            }
            else
            {
                selectedItems.Add(selectedItem);
            }
            SelectedPeopleListView.ScrollTo(selectedItem, ScrollToPosition.End, true);

            SetSelectedContactsVisibility();

            // Items already in a section just flip IsSelected; an item found in no section is the
            // typed email entry and falls through.
            foreach (var group in allGroupItems)
            {
                if (group.Contains(selectedItem))
                {
                    selectedItem.IsSelected = !selectedItem.IsSelected;
                    return;
                }
            }
            // The email entry is kept in an externals section at index 0, created there unless the
            // first section already has the externals title.
            if (allGroupItems.Count == 0 || !string.Equals(allGroupItems[0].Title, Translations.Translations.Label_Externals))
            {
                allGroupItems.Insert(0, new SelectReceiverGroup(Translations.Translations.Label_Externals, "E"));
            }
            allGroupItems[0].Add(selectedItem);
            selectedItem.IsSelected = true;
            // Clearing the search raises TextChanged, which rebuilds the full list including the
            // new external entry.
            EntrySearch.Text = string.Empty;
        }

        private async void ButtonChoose_Clicked(object sender, EventArgs e)
        {
            // The tag, not IsEnabled, marks whether the button may act, so taps while "Disabled"
            // do nothing.
            if (string.Equals(Helpers.BindableProperties.GetTag(ButtonChoose), "Enabled"))
            {
                if (OnContactsSelected != null)
                {
                    // Chooser mode returns each selected item's Model and closes the modal.
                    OnContactsSelected?.Invoke(selectedItems.Select(T => T.Model).ToList());
                    Navigation.PopModalAsync();
                }
                else
                {
                    DisplayActivityIndicator(Translations.Translations.LabelSending);

                    List<Task> sharingTasks = new List<Task>();
                    errorResult = null;

                    // One share request per selected item, all awaited together; an item with no
                    // Model is sent as a group, any other as a user.
                    foreach (var item in selectedItems)
                    {
                        sharingTasks.Add(FeedbackShare(item.ID, item.Model == null ? "group" : "user"));
                    }

                    await Task.WhenAll(sharingTasks);

                    HideActivityIndicator();
                    // If any request failed one banner shows the stored failure message, and
                    // OnFeedbackShared runs only when none failed.
                    if (errorResult != null)
                    {
                        DisplayErrorBanner(errorResult.ErrorMessage);
                    }
                    else
                    {
                        OnFeedbackShared?.Invoke();

                        Navigation.PushAsync(new MessageSentPage(Translations.Translations.feedback_shared, true, true));
                    }
                }
            }
        }

        private async Task FeedbackShare(string contactID, string contactType)
        {
            var body = new { userOrGroup = contactType, id = contactID };
            RequestResult requestResult = null;
            // Ad hoc feedback and questionnaire feedback are shared through different services,
            // both keyed by the feedback Id.
            if (feedback.IsAdHoc)
            {
                requestResult = await ServiceFactory.GetAdhocFeedbackShareService(feedback.Id).PostRequest(body);
            }
            else
            {
                requestResult = await ServiceFactory.GetQuestionnaireFeedbackShareService(feedback.Id).PostRequest(body);
            }
            // Failures are recorded rather than thrown, so Task.WhenAll in ButtonChoose_Clicked
            // still completes for the whole batch.
            if (!requestResult.Success())
            {
                errorResult = requestResult;
            }
        }

        void SelectedPeopleListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SelectedPeopleListView.SelectedItem = null;
        }

        /// <summary>
        /// Sets the tag ButtonChoose_Clicked checks and the matching color from the application
        /// resources.
        /// </summary>
        private void SetBottomButtonState(bool isEnable)
        {
            if (isEnable)
            {
                Helpers.BindableProperties.SetTag(ButtonChoose, "Enabled");
                ButtonChoose.BackgroundColor = (Color)Application.Current.Resources["ColorPrimary"];
            }
            else
            {
                Helpers.BindableProperties.SetTag(ButtonChoose, "Disabled");
                ButtonChoose.BackgroundColor = (Color)Application.Current.Resources["DisabledButtonColor"];
            }
        }
    }
}
