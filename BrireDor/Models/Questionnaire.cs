/*
 * Models a questionnaire and its elements as parsed from JSON. Questionnaire reads its scalar
 * fields and hands each object in the "items" array to QuestionnaireElement.ParseFromJson. That
 * method maps the "type" value to a concrete subclass, creates it and lets it read its own fields.
 * Elements with unknown types are dropped. The JsonProperty names let Json.NET use the same keys
 * PopulateFromJson reads, and the input subclasses clamp their values to the ranges they read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    public class Questionnaire : ModelBase
    {
        [PrimaryKey]
        [Unique]
        public string Id { get; set; }

        [MaxLength(255)]
        public string Name { get; set; }

        [MaxLength(255)]
        public string Language { get; set; }

        [MaxLength(255)]
        public string Status { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// Ignored by SQLite, so items are not stored with the row; PopulateFromJson appends
        /// without clearing, so parsing twice into one instance duplicates them.
        /// </summary>
        [Ignore]
        public List<QuestionnaireElement> Items { get; set; } = new List<QuestionnaireElement>();

        public Questionnaire()
        {
        }

        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                Id = json.Value<string>("id") ?? "";
                Name = json.Value<string>("name") ?? "";
                Language = json.Value<string>("language") ?? "";
                Status = json.Value<string>("status") ?? "";
                Category = json.Value<string>("category") ?? "";
                var items = json.Value<JArray>("items");
                // Without an items array the scalar fields are kept and Items stays as it was.
                if (items == null)
                {
                    return;
                }
                foreach (JToken jtoken in items)
                {
                    // Exact type check: strings, numbers or nested arrays inside items are
                    // skipped.
                    if (jtoken.GetType() == typeof(JObject))
                    {
                        JObject o = (JObject)jtoken;
                        QuestionnaireElement item = QuestionnaireElement.ParseFromJson(o);
                        // Null means an unknown or missing type, so that element is dropped.
                        if (item != null)
                        {
                            this.Items.Add(item);
                        }
                    }
                }
            }
        }
    }

    public abstract class QuestionnaireElement : ModelBase
    {
        public abstract override void PopulateFromJson(JObject json);

        [JsonProperty("type")]
        public QuestionnaireElementType Type { get; set; }

        /// <summary>
        /// Each subclass's parameterless constructor fixes Type, so ParseFromJson never sets it
        /// directly.
        /// </summary>
        public QuestionnaireElement(QuestionnaireElementType type)
        {
            this.Type = type;
        }
        public static QuestionnaireElement ParseFromJson(JObject json)
        {
            if (json == null)
            {
                return null;
            }
            // Named types are tried first. Only when the name is unknown and the value parses as
            // an integer is it cast to the enum, so "rating_input" and a numeric type both work. A
            // number with no matching case, or a missing type, falls to the default branch and
            // returns null.
            var type = TypeFromString(json.Value<string>("type") ?? "");
            if (type == QuestionnaireElementType.Invalid && int.TryParse(json.Value<string>("type"), out var number))
            {
                type = (QuestionnaireElementType)number;
            }
            QuestionnaireElement ret;
            switch (type)
            {
                case QuestionnaireElementType.Text:
                    {
                        ret = new QuestionnaireTextElement();
                        break;
                    }
                case QuestionnaireElementType.MultipleChoice:
                    {
                        ret = new MultipleChoiceInputElement();
                        break;
                    }
                case QuestionnaireElementType.RangeInput:
                    {
                        ret = new RangeInputElement();
                        break;
                    }
                case QuestionnaireElementType.RatingInput:
                    {
                        ret = new RatingInputElement();
                        break;
                    }
                case QuestionnaireElementType.TextInput:
                    {
                        ret = new TextInputElement();
                        break;
                    }
                default:
                    {
                        return null;
                    }
            }
            // Fills the type-specific fields after the subclass is chosen.
            ret.PopulateFromJson(json);
            return ret;
        }
        /// <summary>
        /// Exact, case-sensitive match; "header" and "text" both give Text and both multiple choice
        /// spellings give MultipleChoice; anything else, including an empty string, gives Invalid.
        /// </summary>
        public static QuestionnaireElementType TypeFromString(string typeString)
        {
            switch (typeString)
            {
                case "header":
                case "text":
                    return QuestionnaireElementType.Text;
                case "multiple_choice":
                case "multiple_choice_input":
                    return QuestionnaireElementType.MultipleChoice;
                case "range_input":
                    return QuestionnaireElementType.RangeInput;
                case "rating_input":
                    return QuestionnaireElementType.RatingInput;
                case "text_input":
                    return QuestionnaireElementType.TextInput;
            }
            return QuestionnaireElementType.Invalid;
        }
    }

    public class QuestionnaireTextElement : QuestionnaireElement
    {
        [JsonProperty("size")]
        public QuestionnaireTextElementSize Size { get; set; }
        [JsonProperty("text")]
        public string Text { get; set; }

        public QuestionnaireTextElement() : base(QuestionnaireElementType.Text) { }
        public QuestionnaireTextElement(string text)
            : base(QuestionnaireElementType.Text)
        {
            this.Text = text;
        }
        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                this.Text = json.Value<string>("text") ?? "";
                // Only "large", "medium" and "small" map to header sizes; any other or missing
                // size gives Body, while Text is read regardless.
                var size = json.Value<string>("size") ?? "";
                switch (size)
                {
                    case "large":
                        this.Size = QuestionnaireTextElementSize.HeaderLarge;
                        return;
                    case "medium":
                        this.Size = QuestionnaireTextElementSize.HeaderMedium;
                        return;
                    case "small":
                        this.Size = QuestionnaireTextElementSize.HeaderSmall;
                        return;
                    default:
                        this.Size = QuestionnaireTextElementSize.Body;
                        return;
                }
            }
        }
    }

    public class MultipleChoiceInputElement : QuestionnaireElement
    {
        [JsonProperty("min_select")]
        public int MinSelected { get; set; }
        [JsonProperty("max_select")]
        public int MaxSelected { get; set; }
        [JsonProperty("choices")]
        public string[] Choices { get; set; }
        /// <summary>
        /// A public field rather than a property; Json.NET still serializes it under "value".
        /// </summary>
        [JsonProperty("value")]
        public string[] Value;

        public MultipleChoiceInputElement() : base(QuestionnaireElementType.MultipleChoice) { }
        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                // Absent min_select or max_select read as 0.
                this.MinSelected = json.Value<int>("min_select");
                this.MaxSelected = json.Value<int>("max_select");
                // Missing arrays become empty arrays, so Choices and Value are empty rather than
                // null.
                var choices = json.Value<JArray>("choices") ?? new JArray();
                this.Choices = new List<string>(choices.Values<string>()).ToArray();
                var value = json.Value<JArray>("value") ?? new JArray();
                this.Value = new List<string>(value.Values<string>()).ToArray();
            }
        }
    }

    public class RangeInputElement : QuestionnaireElement
    {
        [JsonProperty("min")]
        public int Min { get; set; }
        [JsonProperty("max")]
        public int Max { get; set; }
        [JsonProperty("step")]
        public int Step { get; set; } = 1;
        [JsonProperty("value")]
        public int Value;


        public RangeInputElement() : base(QuestionnaireElementType.RangeInput) { }
        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                this.Min = json.Value<int>("min");
                this.Max = json.Value<int>("max");
                // Step keeps its default of 1 when absent or null, while the other fields read as
                // 0 when absent.
                this.Step = json.Value<int?>("step") ?? this.Step;
                this.Value = json.Value<int>("value");
                // Clamps Value into the read range: with min 1 and max 10, 15 becomes 10 and -2
                // becomes 1. Min is checked first, so if min exceeds max a low value ends at min.
                if (this.Value < this.Min)
                {
                    this.Value = this.Min;
                }
                else if (this.Value > this.Max)
                {
                    this.Value = this.Max;
                }
            }
        }
    }

    public class RatingInputElement : QuestionnaireElement
    {
        [JsonProperty("max")]
        public int Max { get; set; }
        /// <summary>
        /// Fixed lower bound of 1, neither read from nor written to JSON.
        /// </summary>
        [JsonIgnore]
        public int Min { get; } = 1;
        [JsonProperty("value")]
        public int Value;

        public RatingInputElement() : base(QuestionnaireElementType.RatingInput) { }
        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                this.Max = json.Value<int>("max");
                // A max of 0, including an absent max, falls back to the "stars" key; e.g.
                // {"stars":5,"value":0} gives Max 5 and Value clamped up to 1.
                if(this.Max == 0)
                {
                    this.Max = json.Value<int>("stars");
                }
                this.Value = json.Value<int>("value");
                if (this.Value < this.Min)
                {
                    this.Value = this.Min;
                }
                else if (this.Value > this.Max)
                {
                    this.Value = this.Max;
                }
            }
        }
    }

    public class TextInputElement : QuestionnaireElement
    {
        [JsonProperty("lines")]
        public int MaxLines { get; set; }
        [JsonProperty("value")]
        public string Value;

        public TextInputElement() : base(QuestionnaireElementType.TextInput) { }
        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                // Absent lines read as 0 and an absent value as an empty string.
                this.MaxLines = json.Value<int>("lines");
                this.Value = json.Value<string>("value") ?? "";
            }
        }
    }
}
