/*
 * Wraps a model for display in a bound list, exposing a title, subtitle, date, image, and
 * selection and "new" state. The static From methods build an item from a contact, compliment,
 * feedback, request or message, choosing which contact and text to show and falling back to email
 * addresses and the "Avatar_email" image when data is missing. Only PortfolioImagePath, IsSelected
 * and IsNew raise change events; the other properties raise none.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using SQLite;
using BrireDor.Services.DependencyServices;
using BrireDor.Translations;
using Xamarin.Forms;

namespace BrireDor.Models
{
    public class ListViewItem<T> : INotifyPropertyChanged where T : ModelBase
    {
        /// <summary>
        /// The wrapped model; null when built with the parameterless constructor.
        /// </summary>
        public T Model { get; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public DateTime? Date { get; set; }

        public string DateString
        {
            get
            {
                // Gives a two-digit day, an abbreviated month name and a four-digit year in the
                // current UI culture; empty when there is no date.
                return (Date != null) ? Date.Value.ToString("dd MMM yyyy", CultureInfo.CurrentUICulture) : "";
            }
        }

        public string ImageURL { get; set; }

        public string PortfolioDBPath { get; set; }

        [Ignore]
        public string PortfolioImagePath
        {
            get
            {
                // On iOS a stored relative path is joined to the local folder on every read and
                // replaces the cached value; elsewhere the value last set is returned unchanged.
                if (Device.RuntimePlatform == "iOS" && !string.IsNullOrEmpty(PortfolioDBPath))
                {
                    var basePath = DependencyService.Get<IFileHelper>()?.GetLocalFolderPath();
                    _portfolioImagePath = Path.Combine(basePath, PortfolioDBPath);
                }

                return _portfolioImagePath;
            }

            set
            {
                _portfolioImagePath = value;
                // The same value also goes into PortfolioDBPath, which the iOS branch of the
                // getter later combines with the folder.
                PortfolioDBPath = value;
                OnPropertyChanged("PortfolioImagePath");
            }
        }

        private string _portfolioImagePath;

        public string ID { get; set; }

        public bool _IsNew { get; set; }

        public bool IsNew
        {
            get
            {
                return _IsNew;
            }

            set
            {
                _IsNew = value;
                // Only BorderThickness is announced, so bindings to the border refresh when this
                // flag changes.
                OnPropertyChanged("BorderThickness");
            }
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }

            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
                // BorderThickness depends on this flag as well, so both changes are raised.
                OnPropertyChanged("BorderThickness");
            }
        }

        public float BorderThickness
        {
            get
            {
                // 2 when the item is new or selected, otherwise 0; for example, IsNew false and
                // IsSelected true gives 2.
                return IsNew || IsSelected ? 2 : 0;
            }
        }

        public OverviewType OverviewType { get; set; } = OverviewType.Others;

        public ListViewItem(T model)
        {
            Model = model;
        }

        public ListViewItem() : this(null) 
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static ListViewItem<Contact> FromContact(Contact contact)
        {
            return new ListViewItem<Contact>(contact)
            {
                ID = contact.Id,
                Title = contact.Name,
                Subtitle = contact.Email,
                ImageURL = contact.AvatarURI,
                OverviewType = OverviewType.Others
            };
        }

        public static ListViewItem<OverviewItem> FromCompliment(Compliment compliment, OverviewType overviewType)
        {
            var result = new ListViewItem<OverviewItem>(compliment)
            {
                ID = compliment.Id,
                Date = compliment.Created,
                OverviewType = overviewType
            };

            // For a compliment the user gave, the recipient is shown with a fixed label; for one
            // received, the sender and comment are shown and IsNew marks it unread. A given
            // compliment keeps IsNew false.
            if (overviewType == OverviewType.ComplimentGiven)
            {
                result.Title = compliment.ToContact?.Name ?? "";
                result.Subtitle = Translations.Translations.Label_HasReceivedCompliment;
                result.ImageURL = compliment.ToContact?.AvatarURI ?? "Avatar_email";
            }
            else
            {
                result.Title = compliment.FromContact?.Name ?? "";
                result.Subtitle = compliment.Comment;
                result.ImageURL = compliment.FromContact?.AvatarURI ?? "Avatar_email";
                result.IsNew = !compliment.IsRead;
            }

            return result;
        }

        public static ListViewItem<OverviewItem> FromFeedback(Feedback feedback, OverviewType overviewType)
        {
            // Shows the reviewer, falling back to the reviewer email, and the questionnaire name,
            // falling back to the subject; IsNew marks unread feedback.
            return new ListViewItem<OverviewItem>(feedback)
            {
                ID = feedback.Id,
                Title = feedback.Reviewer?.Name ?? feedback.ReviewerEmail,
                Subtitle = feedback.Questionnaire?.Name ?? feedback.Subject,
                ImageURL = feedback.Reviewer?.AvatarURI ?? "Avatar_email",
                Date = feedback.Created,
                IsNew = !feedback.IsRead,
                OverviewType = overviewType
            };
        }

        public static ListViewItem<OverviewItem> FromRequest(Request request, OverviewType overviewType)
        {
            // The subtitle formats the waiting-for-feedback label with the same name or email
            // shown as the title.
            return new ListViewItem<OverviewItem>(request)
            {
                ID = request.Id,
                Title = request.Reviewer?.Name ?? request.ReviewerEmail,
                Subtitle = string.Format(Translations.Translations.Label_Waitingforfeedback, request.Reviewer?.Name ?? request.ReviewerEmail),
                ImageURL = request.Reviewer?.AvatarURI ?? "Avatar_email",
                Date = request.Created,
                OverviewType = overviewType
            };
        }

        public static ListViewItem<Message> FromMessage(Message message)
        {
            // OverviewType is not set here, so it stays Others.
            return new ListViewItem<Message>(message)
            {
                ID = message.Id,
                Title = message.Reviewee?.Name ?? message.RevieweeEmail,
                Subtitle = message.Questionnaire?.Name ?? message.Subject,
                ImageURL = message.Reviewee?.AvatarURI ?? "Avatar_email",
                Date = message.Created
            };
        }

        public static ListViewItem<OverviewItem> FromFeedbackGiven(FeedbackGiven givenFeedback, OverviewType overviewType)
        {
            // Shows the person who received the feedback, with a fixed label as the subtitle.
            return new ListViewItem<OverviewItem>(givenFeedback)
            {
                ID = givenFeedback.Id,
                Title = givenFeedback.Reviewee?.Name ?? givenFeedback.RevieweeEmail,
                Subtitle = Translations.Translations.Label_HasReceivedFeedback,
                ImageURL = givenFeedback.Reviewee?.AvatarURI ?? "Avatar_email",
                Date = givenFeedback.Created,
                OverviewType = overviewType
            };
        }
    }
}
