/*
 * Builds a vertical questionnaire form from a sequence of QuestionnaireElement models and writes
 * user input straight back into those models. RenderElements walks the sequence and records each
 * element's position in currentRenderElementIndex. It then dispatches by type to an Add* method,
 * which wraps the control in a padded ContentView and appends it as a child. In edit mode each
 * interactive control is tagged with that position, and the tap, text and slider handlers parse
 * the tag to find the model through Elements, update its Value and redraw images in place.
 * IsPreview and IsEditMode are read while controls are built, so they must be set before
 * RenderElements, which in turn must run before any handler or answer query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireDor.Effects;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrireDor.UI
{
    public class QuestionnaireElementStackLayout : StackLayout
    {
        /// <summary>
        /// Bindable flag, false by default, read only while controls are built: in preview, quotes
        /// show a placeholder label, sliders start at 0 without a value label, and stars start
        /// empty.
        /// </summary>
        public static readonly BindableProperty IsPreviewProperty =
               BindableProperty.Create("IsPreview", typeof(bool), typeof(QuestionnaireElementStackLayout), false, BindingMode.OneWay);

        public bool IsPreview
        {
            set { SetValue(IsPreviewProperty, value); }
            get { return (bool)GetValue(IsPreviewProperty); }
        }

        /// <summary>
        /// Bindable flag, false by default; when true, controls are built editable and tagged, and
        /// their event handlers are attached, so changing it after RenderElements has no effect on
        /// existing controls.
        /// </summary>
        public static readonly BindableProperty IsEditModeProperty =
               BindableProperty.Create("IsEditMode", typeof(bool), typeof(QuestionnaireElementStackLayout), false, BindingMode.OneWay);

        public bool IsEditMode
        {
            set { SetValue(IsEditModeProperty, value); }
            get { return (bool)GetValue(IsEditModeProperty); }
        }

        /// <summary>
        /// Position of the element now being rendered; each Add* method copies it into control tags
        /// so handlers can find the same element again with Elements.ElementAt.
        /// </summary>
        private int currentRenderElementIndex = 0;
        /// <summary>
        /// Invoked when the form may be sendable: once after rendering if no element needs a
        /// choice, and again from CheckReponses after each tap or slider change.
        /// </summary>
        public Action EnableSendButtonEvent;
        /// <summary>
        /// Invoked from CheckReponses only when every mandatory check passes.
        /// </summary>
        public Action HideErrorBanner;

        /// <summary>
        /// Kept from RenderElements; handlers and GetFilledAnswersWithMandtoryChecking index into
        /// it by tag, so the sequence must yield the same elements in the same order each time it
        /// is enumerated.
        /// </summary>
        IEnumerable<QuestionnaireElement> Elements;

        /// <summary>
        /// Renders each element in order as stacked children with no gap between them, then fires
        /// EnableSendButtonEvent at once if nothing needs a choice (All is also true for an empty
        /// sequence).
        /// </summary>
        public void RenderElements(IEnumerable<QuestionnaireElement> elements)
        {
            Spacing = 0D;
            this.Elements = elements;
            foreach (QuestionnaireElement questionnaireElement in elements)
            {
                // Stored before rendering so the Add* methods can tag controls with this element's
                // position.
                currentRenderElementIndex = elements.IndexOf(questionnaireElement);
                RenderElement(questionnaireElement);
            }
            // Forms made only of Text and TextInput elements have no mandatory checks, so sending
            // is enabled right away.
            if (elements.All(E => E.Type == QuestionnaireElementType.TextInput || E.Type == QuestionnaireElementType.Text))
            {
                EnableSendButtonEvent?.Invoke();
            }
        }

        private void RenderElement(QuestionnaireElement element)
        {
            // Types with no case here add nothing to the layout; the as-casts rely on each Type
            // value matching its subclass.
            switch (element.Type)
            {
                case QuestionnaireElementType.Text:
                    RenderText(element as QuestionnaireTextElement);
                    break;
                case QuestionnaireElementType.MultipleChoice:
                    RenderMultipleChoiceInput(element as MultipleChoiceInputElement);
                    break;
                case QuestionnaireElementType.RangeInput:
                    RenderRangeInput(element as RangeInputElement);
                    break;
                case QuestionnaireElementType.RatingInput:
                    RenderRatingInput(element as RatingInputElement);
                    break;
                case QuestionnaireElementType.TextInput:
                    RenderTextInput(element as TextInputElement);
                    break;
            }
        }

        /// <summary>
        /// Picks a font size from the element's Size and adds a bottom gap only when the next
        /// element is also text. For [Text, Text, MultipleChoice], the first text is at index 0,
        /// the count 3 is above 1 and the next is Text, so it gets 19; the second's next is
        /// MultipleChoice, so it gets 0.
        /// </summary>
        private void RenderText(QuestionnaireTextElement element)
        {
            var elementIndex = Elements.IndexOf(element);
            var isNextElementText = false; //use to determine if we should mantain space between the titles elements

            // Guards the last element, which has no successor and therefore no margin.
            if (Elements.Count() > elementIndex + 1)
                isNextElementText = Elements.ToList()[elementIndex + 1].Type == QuestionnaireElementType.Text;

            // HeaderLarge 28, HeaderMedium 24, HeaderSmall and Body 20; any other size adds no
            // label.
            switch (element.Size)
            {
                case QuestionnaireTextElementSize.HeaderLarge:
                    AddText(element.Text, 28, isNextElementText);
                    break;
                case QuestionnaireTextElementSize.HeaderMedium:
                    AddText(element.Text, 24, isNextElementText);
                    break;
                case QuestionnaireTextElementSize.HeaderSmall:
                    AddText(element.Text, 20, isNextElementText);
                    break;
                case QuestionnaireTextElementSize.Body:
                    AddText(element.Text, 20, isNextElementText);
                    break;
            }
        }

        /// <summary>
        /// MaxSelected of exactly 1 gets radio buttons; any other limit gets checkboxes marked from
        /// the current Value.
        /// </summary>
        private void RenderMultipleChoiceInput(MultipleChoiceInputElement element)
        {
            if (element.MaxSelected == 1)
            {
                AddMultiChoiceSingleSelect(element);
                return;
            }

            // Parallel to Choices: for Choices {"A","B","C"} and Value {"C"} this becomes
            // {false,false,true}.
            bool[] checkedOptions = new bool[element.Choices.Length];
            for (int i = 0; i < element.Choices.Length; i++)
            {
                var isSelected = element.Value.Contains(element.Choices[i]);

                checkedOptions.SetValue(isSelected, i);
            }
            AddMultipleChoiceMultiSelect(element.Choices, checkedOptions);
        }

        private void RenderRangeInput(RangeInputElement element)
        {
            AddRange(element.Min, element.Max, element.Value);
        }

        private void RenderRatingInput(RatingInputElement element)
        {
            AddRating(element.Min, element.Max, element.Value);

        }

        /// <summary>
        /// Edit mode shows an editable box bound to the element; otherwise the stored answer is
        /// shown read-only as a quote.
        /// </summary>
        private void RenderTextInput(TextInputElement element)
        {
            if (IsEditMode)
                AddEdditorView(element);
            else
                AddQuote(element.Value);
        }

        #region Add Layouts

        /// <summary>
        /// Wraps a control in a ContentView with the tertiary background resource and given
        /// spacing. Handlers rely on the wrapped view's own children, not on this wrapper.
        /// </summary>
        private void AddGreyViewToStacklayout(View view, Thickness padding, Thickness margin)
        {
            this.Children.Add(new ContentView
            {
                Content = view,
                Padding = padding,
                Margin = margin,
                BackgroundColor = (Color)Application.Current.Resources["ColorBackgroundTertiary"]
            });
        }

        /// <summary>
        /// Wraps a control with 20 units of horizontal padding and no background of its own.
        /// </summary>
        private void AddWhiteViewToStacklayout(View view)
        {
            this.Children.Add(new ContentView
            {
                Content = view,
                Padding = new Thickness(20, 0),
                Margin = new Thickness(0)
            });
        }

        #endregion

        #region Add Controls

        /// <summary>
        /// Public entry for a heading that is not a questionnaire element, drawn in the secondary
        /// text color.
        /// </summary>
        public void AddTitle(string text)
        {
            var title = new Label
            {
                Text = text,
                Style = (Style)Application.Current.Resources["LabelTitleStyle"],
                HorizontalOptions = LayoutOptions.Start,
                TextColor = (Color)Application.Current.Resources["ColorTextSecondary"]
            };
            AddWhiteViewToStacklayout(title);
        }

        private void AddQuote(string text)
        {
            // Preview shows the translated free-input placeholder instead of the answer; otherwise
            // the answer is shown inside curly quotes.
            var Label = new Label
            {
                Text = IsPreview ? Translations.Translations.LabelFreeInput : $"“{text}”",
                Style = (Style)Application.Current.Resources["LabelTextQuoteSmallStyle"],
            };
            AddGreyViewToStacklayout(Label, new Thickness(23, 12), new Thickness(0, 19, 0, 42));
        }

        private void AddEdditorView(TextInputElement element)
        {
            // The Frame's 1-unit padding over its outline color acts as a thin border around the
            // editor.
            var border = new Frame
            {
                Padding = new Thickness(1),
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["ColorBackground"],
                OutlineColor = (Color)Application.Current.Resources["BoxBorderColor"]
            };

            var editor = new ExtendedEditorControl
            {
                Style = (Style)Application.Current.Resources["EditorStyle"],
                FontAttributes = FontAttributes.None,
                Margin = new Thickness(12, 9)
            };
            // Sized from the element's MaxLines and allowed to grow beyond it.
            editor.Effects.Add(new EditorEffect()
            {
                LinesCount = element.MaxLines,
                IsExpandable = true,
            });
            // The tag is the only link back to the model; Editor_TextChanged parses it to find the
            // TextInputElement.
            editor.SetTag(currentRenderElementIndex.ToString());
            editor.TextChanged += Editor_TextChanged;

            border.Content = editor;
            AddGreyViewToStacklayout(border, new Thickness(17, 20, 27, 20), new Thickness(0, 19, 0, 42));
        }

        private void AddText(string text, double fontSize, bool isIncludeMargin)
        {
            var label = new Label
            {
                Text = text,
                Style = (Style)Application.Current.Resources["LabelHeading2Style"],
                Margin = new Thickness(0, 0, 0, isIncludeMargin ? 19 : 0),
                FontSize = fontSize,
            };
            AddWhiteViewToStacklayout(label);
        }

        /// <summary>
        /// Two equal rows: outside preview, row 0 holds the value label and row 1 holds the slider;
        /// in preview only the slider is added, in row 0. value must lie between min and max, since
        /// the column weights below are value - min and max - value and GridLength rejects negative
        /// values.
        /// </summary>
        private void AddRange(int min,
            int max,
            int value)
        {
            var gridLayout = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            gridLayout.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            gridLayout.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            if (!IsPreview)
            {
                Grid topLayout = new Grid
                {
                    Padding = new Thickness(31, 10, 31, 5),
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)Application.Current.Resources["ColorBackground"]
                };
                // The three star weights place the label column in proportion to the value. For
                // min 0, max 10 and value 3, the columns are 3*, 1* and 7*, so the label starts
                // 3/11 of the way across, roughly above the thumb.
                topLayout.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(value - min, GridUnitType.Star)
                });
                topLayout.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                topLayout.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(max - value, GridUnitType.Star)
                });

                Label valueLabel = new Label
                {
                    Text = value.ToString(),
                    Style = (Style)Application.Current.Resources["LabelTextPrimaryStyle"],
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(0),
                };
                // Column 1 of row 0 is where Slider_ValueChanged later finds and re-adds this
                // label, as the top grid's first child.
                topLayout.Children.Add(valueLabel, 1, 0);

                gridLayout.Children.Add(topLayout, 0, 0);
            }
            // Preview always shows 0, and only edit mode lets the user drag. The horizontal margin
            // differs on Android (15) from other platforms (23).
            var slider = new Slider()
            {
               
                Maximum = max,
                Minimum = min,
                Value = IsPreview ? 0 : value,
                IsEnabled = IsEditMode,
                Margin = new Thickness(Device.RuntimePlatform == Device.Android ? 15 : 23, 16),
            };
            slider.Effects.Add(new SliderEffect()
            {
                BackGroundColor = (Color)Application.Current.Resources["ColorPrimary"],
                ProgressColor = (Color)Application.Current.Resources["ColorPrimary"]
            });
            // The tag links the slider to its RangeInputElement, and the handler needs the label
            // row, which exists only outside preview.
            if (IsEditMode)
            {
                slider.SetTag(currentRenderElementIndex.ToString());
                slider.ValueChanged += Slider_ValueChanged;
            }
            // Without the label row in preview, the slider takes row 0.
            gridLayout.Children.Add(slider, 0, (IsPreview ? 0 : 1));
            AddGreyViewToStacklayout(gridLayout, new Thickness(0), new Thickness(0, IsPreview ? 19 : 0, 0, 42));
        }

        /// <summary>
        /// Draws one star per value from min to max inclusive and fills stars up to value. For min
        /// 1, max 5 and value 3, stars 1 to 3 are blue and 4 and 5 are plain.
        /// </summary>
        private void AddRating(int min, int max, int value)
        {
            // In preview and edit mode the stored value is ignored here, so with min of 1 or more
            // every star starts empty; the model's Value is left unchanged.
            if (IsPreview || IsEditMode)
            {
                value = 0;
            }
            var stacklayout = new StackLayout
            {
                Spacing = 2,
                Orientation = StackOrientation.Horizontal,
            };
            for (int i = min; i <= max; i++)
            {
                var imageSource = i > value ? "Star" : "Star_blue";
                var image = new Image
                {
                    Source = imageSource,
                    HeightRequest = 28,
                    WidthRequest = 28
                };
                if (IsEditMode)
                {
                    // The tag gives the element position, and the unique ID gives this star's
                    // number for RatingImageTapGesture_Tapped to store as the rating.
                    image.SetTag(currentRenderElementIndex.ToString());
                    image.SetUniqueID(i.ToString());
                    var gesture = new TapGestureRecognizer();
                    gesture.Tapped += RatingImageTapGesture_Tapped;
                    image.GestureRecognizers.Add(gesture);
                }
                stacklayout.Children.Add(image);
            }

            AddGreyViewToStacklayout(stacklayout, new Thickness(23, 12), new Thickness(0, 19, 0, 42));
        }

        /// <summary>
        /// Shows the score_N image with its translated description for scores 1 to 10; any other
        /// value still adds an empty padded row.
        /// </summary>
        public void AddScore(int value)
        {
            var stacklayout = new StackLayout
            {
                Spacing = 8,
                Orientation = StackOrientation.Horizontal,
            };
            if (value >= 1 && value <= 10)
            {
                stacklayout.Children.Add(new Image
                {
                    Source = "score_" + value,
                    HeightRequest = 62,
                    WidthRequest = 62,
                    VerticalOptions = LayoutOptions.Center
                });
                stacklayout.Children.Add(new Label
                {
                    Text = DescriptionForScore(value),
                    Style = (Style)Application.Current.Resources["LabelTextThinStyle"],
                    VerticalOptions = LayoutOptions.Center
                });
            }
            AddWhiteViewToStacklayout(stacklayout);
        }

        /// <summary>
        /// Maps 1 to 10 to their translated descriptions, and anything else to an empty string.
        /// </summary>
        private string DescriptionForScore(int score)
        {
            switch (score)
            {
                case 1: return Translations.Translations.score_description_1;
                case 2: return Translations.Translations.score_description_2;
                case 3: return Translations.Translations.score_description_3;
                case 4: return Translations.Translations.score_description_4;
                case 5: return Translations.Translations.score_description_5;
                case 6: return Translations.Translations.score_description_6;
                case 7: return Translations.Translations.score_description_7;
                case 8: return Translations.Translations.score_description_8;
                case 9: return Translations.Translations.score_description_9;
                case 10: return Translations.Translations.score_description_10;
            }

            return "";
        }

        /// <summary>
        /// Lays out one checkbox row per option in grid column 0 and row i. checkedOptions must
        /// have at least as many entries as options.
        /// </summary>
        private void AddMultipleChoiceMultiSelect(string[] options, bool[] checkedOptions)
        {
            var gridLayout = new Grid
            {
                RowSpacing = 8,
                ColumnSpacing = 14
            };

            // One recognizer instance is shared by every row; the handler tells the rows apart by
            // the tapped sender.
            var gesture = new TapGestureRecognizer();
            gesture.Tapped += CheckboxTapMultiSelectGesture_Tapped;

            for (int i = 0; i < options.Length; i++)
            {
                var imageSource = checkedOptions[i] ? "Checkbox_checked" : "Checkbox";

                var image = new Image
                {
                    Source = imageSource,
                    Margin = new Thickness(5, 0, 5, 0),
                    HeightRequest = 20,
                    WidthRequest = 20
                };

                var label = new Label
                {
                    Text = options[i],
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };

                if (IsEditMode)
                {
                    // The option text is the row's unique ID, so the handler adds or removes
                    // exactly this string in Value.
                    stack.SetUniqueID(options[i]);
                    stack.SetTag(currentRenderElementIndex.ToString());
                    stack.GestureRecognizers.Add(gesture);
                }

                // The image must stay the first child, because the tap handler swaps Children[0]'s
                // source.
                stack.Children.Add(image);
                stack.Children.Add(label);
                gridLayout.Children.Add(stack, 0, i);
            }
            AddGreyViewToStacklayout(gridLayout, new Thickness(23, 20), new Thickness(0, 19, 0, 42));
        }

        /// <summary>
        /// Radio-button version of the choice list, with each row in the grid row of its choice's
        /// index in Choices.
        /// </summary>
        private void AddMultiChoiceSingleSelect(MultipleChoiceInputElement element)
        {
            var gridLayout = new Grid
            {
                RowSpacing = 8,
                ColumnSpacing = 14
            };

            var gesture = new TapGestureRecognizer();
            gesture.Tapped += CheckboxSingleSelectTapGesture_Tapped;

            foreach (string value in element.Choices)
            {

                // Every choice found in Value starts active, even if Value holds more than one.
                var imageSource = element.Value.Contains(value) ? "Questionnaire_radio_active" : "Questionnaire_radio_inactive";

                var image = new Image()
                {
                    Source = imageSource,
                    Margin = new Thickness(5, 0, 5, 0),
                    HeightRequest = 20,
                    WidthRequest = 20
                };

                var label = new Label()
                {
                    Text = value,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };

                var stack = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                };

                if (IsEditMode)
                {
                    stack.SetUniqueID(value);
                    stack.SetTag(currentRenderElementIndex.ToString());
                    stack.GestureRecognizers.Add(gesture);
                }

                stack.Children.Add(image);
                stack.Children.Add(label);

                // The row comes from the choice's position, so rows follow Choices order.
                gridLayout.Children.Add(stack, 0, element.Choices.IndexOf(value));
            }
            AddGreyViewToStacklayout(gridLayout, new Thickness(23, 20), new Thickness(0, 19, 0, 42));
        }

        /// <summary>
        /// Toggles the tapped option. A selected option is unchecked, and every equal entry is
        /// removed from Value. An unselected option is added only while fewer than MaxSelected are
        /// chosen; at the limit the tap changes nothing. For MaxSelected 2 and Value {"A","B"},
        /// tapping "C" leaves both unchanged, and tapping "A" leaves {"B"}.
        /// </summary>
        private void CheckboxTapMultiSelectGesture_Tapped(object sender, EventArgs e)
        {
            //  multiple options selection
            var layout = (Layout)sender;
            var uniqueID = layout.GetUniqueID();
            var elementRenderIndex = int.Parse(layout.GetTag());
            var towSelect = (MultipleChoiceInputElement)Elements.ElementAt(elementRenderIndex);

            if (towSelect.Value.Contains(uniqueID))
            {
                ((Image)layout.Children[0]).Source = "Checkbox";
                towSelect.Value = (towSelect.Value.Where(V => V != uniqueID)).ToArray();
            }
            else if (towSelect.Value.Length < towSelect.MaxSelected)
            {
                ((Image)layout.Children[0]).Source = "Checkbox_checked";
                // Value is grown in place by one slot and the option is written at the end, which
                // keeps the selection order.
                Array.Resize(ref towSelect.Value, towSelect.Value.Length + 1);
                towSelect.Value[towSelect.Value.Length - 1] = uniqueID;
            }
            CheckReponses();

        }

        /// <summary>
        /// Moves the selection to the tapped option. Tapping the option that is already selected
        /// changes nothing, so a radio list can't be cleared by tapping.
        /// </summary>
        private void CheckboxSingleSelectTapGesture_Tapped(object sender, EventArgs e)
        {
            //  one option selection
            var layout = (Layout)sender;
            var uniqueID = layout.GetUniqueID();
            var elementRenderIndex = int.Parse(layout.GetTag());
            var towSelect = (MultipleChoiceInputElement)Elements.ElementAt(elementRenderIndex);

            if (!towSelect.Value.Contains(uniqueID))
            {
                // Sibling rows share the same grid, so every row whose ID is in the old Value is
                // switched off before Value is replaced.
                var parent = (Layout)layout.Parent;
                for (int i = 0; i < parent.Children.Count; i++)
                {
                    var layoutChild = (Layout)parent.Children[i];
                    if (towSelect.Value.Contains(layoutChild.GetUniqueID()))
                    {
                        ((Image)layoutChild.Children[0]).Source = "Questionnaire_radio_inactive";
                    }
                }
                towSelect.Value = new[] { uniqueID };
                ((Image)layout.Children[0]).Source = "Questionnaire_radio_active";
            }
            CheckReponses();

        }

        /// <summary>
        /// Copies every text change straight into the tagged TextInputElement's Value.
        /// </summary>
        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var editor = (Editor)sender;
            var elementRenderIndex = int.Parse(editor.GetTag());
            ((TextInputElement)Elements.ElementAt(elementRenderIndex)).Value = e.NewTextValue;
        }

        /// <summary>
        /// Stores the tapped star's number as the rating and repaints the row. Child i stands for
        /// the value min + i, so it is filled when i &lt;= value - min. For min 1, tapping star 3
        /// fills children 0 to 2 and clears 3 and 4.
        /// </summary>
        private void RatingImageTapGesture_Tapped(object sender, EventArgs e)
        {
            var image = sender as Image;
            var value = int.Parse(image.GetUniqueID());
            var elementRenderIndex = int.Parse(image.GetTag());

            var ratingInput = (RatingInputElement)Elements.ElementAt(elementRenderIndex);
            ratingInput.Value = value;

            var parent = (Layout)image.Parent;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                ((Image)parent.Children[i]).Source = i > (value - ratingInput.Min) ? "Star" : "Star_blue";
            }
            CheckReponses();
        }

        /// <summary>
        /// Rounds the slider to whole numbers and moves the value label to match.
        /// </summary>
        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var slider = (Slider)sender;

            var elementRenderIndex = int.Parse(slider.GetTag());
            var rangeInput = (RangeInputElement)Elements.ElementAt(elementRenderIndex);
            // Setting slider.Value below raises this event again, now with a whole value equal to
            // the model. This comparison then ends that second call, so it does not recurse. For
            // example, dragging to 3.6 stores 4, snaps the slider to 4, and the re-entry sees 4 ==
            // 4 and returns.
            if (rangeInput.Value != e.NewValue)
            {
                rangeInput.Value = (int)Math.Round(e.NewValue);
                slider.Value = rangeInput.Value;
                // The slider's parent is the range grid from AddRange, whose first child is the
                // label row with the label as its only child.
                var gridLayout = ((Layout)slider.Parent).Children[0] as Grid;
                var valueLabel = (Label)gridLayout.Children[0];
                valueLabel.Text = rangeInput.Value.ToString();
                CheckReponses();
                // The label row is rebuilt with weights value - min, Auto and max - value, so the
                // label shifts as the value changes. Its middle column is now Auto, where AddRange
                // used a 1* column.
                gridLayout.Children.Clear();
                gridLayout.ColumnDefinitions.Clear();
                gridLayout.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(rangeInput.Value - rangeInput.Min, GridUnitType.Star)
                });
                gridLayout.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                });
                gridLayout.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(rangeInput.Max - rangeInput.Value, GridUnitType.Star)
                });
                gridLayout.ForceLayout();
                gridLayout.Children.Add(valueLabel, 1, 0);
            }
        }

        #endregion

        /// <summary>
        /// Called after each choice, rating or slider change: it always re-fires
        /// EnableSendButtonEvent, and hides the error banner only once all mandatory checks pass.
        /// </summary>
        private void CheckReponses()
        {
            EnableSendButtonEvent?.Invoke();
            if (GetFilledAnswersWithMandtoryChecking().Item2)
            {
                HideErrorBanner?.Invoke();
            }
        }

        /// <summary>
        /// Collects answers in element order and reports whether every mandatory check passed.
        /// Multiple choice fails with fewer than MinSelected chosen, and range or rating fails when
        /// Value is below Min. Text inputs are always added, and Text elements add nothing. A
        /// failing element is left out of the list, so list positions line up with input elements
        /// only when Item2 is true.
        /// </summary>
        public Tuple<List<object>, bool> GetFilledAnswersWithMandtoryChecking()
        {
            var mandatoryCheck = true;

            List<object> answersToReturn = new List<object>();

            foreach (var element in Elements)
            {
                switch (element.Type)
                {
                    case QuestionnaireElementType.MultipleChoice:
                        var multipleChoice = element as MultipleChoiceInputElement;
                        if (multipleChoice.MinSelected > multipleChoice.Value.Length)
                        {
                            mandatoryCheck = false;
                        }
                        else
                        {
                            answersToReturn.Add(multipleChoice.Value);
                        }
                        break;
                    case QuestionnaireElementType.RangeInput:
                        var rangeInput = element as RangeInputElement;
                        // A range or rating with Min 1 and Value 0 counts as unanswered, so Item2
                        // becomes false and nothing is added for it.
                        if (rangeInput.Min > rangeInput.Value)
                        {
                            mandatoryCheck = false;
                        }
                        else
                        {
                            answersToReturn.Add(rangeInput.Value);
                        }
                        break;
                    case QuestionnaireElementType.RatingInput:
                        var ratingInput = element as RatingInputElement;
                        if (ratingInput.Min > ratingInput.Value)
                        {
                            mandatoryCheck = false;
                        }
                        else
                        {
                            answersToReturn.Add(ratingInput.Value);
                        }
                        break;
                    case QuestionnaireElementType.TextInput:
                        var textInput = element as TextInputElement;
                        answersToReturn.Add(textInput.Value);
                        break;
                }
            }

            return new Tuple<List<object>, bool>(answersToReturn, mandatoryCheck);

        }
    }
}
