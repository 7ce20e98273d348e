/*
 * A SQLite-stored portfolio entry whose overview items are kept as a JSON string column and
 * exposed as an observable collection. Setting the collection serializes it into that column and
 * caches it. Reading it the first time parses the column instead, rebuilding compliments and
 * feedback from each element's Model object and restoring each item's image path.
 */
using System;
using Newtonsoft.Json.Linq;
using SQLite;
using System.Collections.ObjectModel;
using BrireDor.Storage;
using Newtonsoft.Json;
using static BrireDor.Models.OverviewItem;
using Xamarin.Forms;

namespace BrireDor.Models
{
    [Table("PortfolioItem")]
    public class PortfolioItem: ModelBase
    {
        [PrimaryKey]
        [AutoIncrement]
        public int ID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public DateTime FromDateTime { get; set; }
        public DateTime ToDateTime { get; set; }
        public string portfolioOverviewItemsJson { get; set; }
        public string PDFFilePath { get; set; }

        /// <summary>
        /// Cache behind PortfolioOverviewItems; null means the JSON column has not been parsed yet.
        /// </summary>
        ObservableCollection<ListViewItem<OverviewItem>> _portfolioOverviewItems;

        /// <summary>
        /// Ignored by SQLite, so only portfolioOverviewItemsJson is written to the table.
        /// </summary>
        [SQLite.Ignore]
        public ObservableCollection<ListViewItem<OverviewItem>> PortfolioOverviewItems
        {
            get
            {
                if (_portfolioOverviewItems == null)
                {
                    PopulateOverviewItems();
                }
                return _portfolioOverviewItems;
            }

            set
            {
                portfolioOverviewItemsJson = JsonConvert.SerializeObject(value);
                _portfolioOverviewItems = value;
            }
        }

        void PopulateOverviewItems()
        {
            _portfolioOverviewItems = new ObservableCollection<ListViewItem<OverviewItem>>();

            // The column must hold a JSON array; any other top-level value makes the cast yield
            // null and the loop throw.
            var jsonarray = JsonConvert.DeserializeObject(portfolioOverviewItemsJson) as JArray;
            foreach (JToken jtoken in jsonarray)
            {
                // Each element needs a Model object, an integer OverviewType and a PortfolioDBPath
                // string.
                var result = jtoken.Value<JObject>("Model");
                var overviewtype = (int)jtoken.Value<JValue>("OverviewType");
                // Only compliment and feedback types are rebuilt; elements of any other type are
                // skipped.
                switch (overviewtype)
                {
                    case (int)OverviewType.ComplimentGiven:
                    case (int)OverviewType.ComplimentReceived:
                        Compliment compliment = new Compliment();
                        compliment.PopulateFromJson(result);
                        var toadd = ListViewItem<OverviewItem>.FromCompliment(compliment, (OverviewType)overviewtype);
                        toadd.PortfolioImagePath = jtoken.Value<string>("PortfolioDBPath");
                        _portfolioOverviewItems.Add(toadd);
                        break;
                    case (int)OverviewType.FeedbackGiven:
                    case (int)OverviewType.FeedbackReceived:
                        Feedback feedback = new Feedback();
                        feedback.PopulateFromJson(result);
                        var toaddFeedback = ListViewItem<OverviewItem>.FromFeedback(feedback, (OverviewType)overviewtype);
                        toaddFeedback.PortfolioImagePath = jtoken.Value<string>("PortfolioDBPath");
                        _portfolioOverviewItems.Add(toaddFeedback);
                        break;

                }
            }
        }
        /// <summary>
        /// Parameterless constructor lets sqlite-net create instances when reading rows.
        /// </summary>
        public PortfolioItem()
        {
            
        }

        /// <summary>
        /// CreatedDateTime and the overview items are left unset here.
        /// </summary>
        public PortfolioItem(string title, string description, DateTime fromDateTime, DateTime toDateTime)
        {
            this.Title = title;
            this.Description = description;
            this.FromDateTime = fromDateTime;
            this.ToDateTime = toDateTime;
        }
        public override void PopulateFromJson(JObject json)
        {
         
        }
    }
}
