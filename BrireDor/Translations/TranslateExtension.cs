/*
 * XAML markup extension that looks up the Text key in the assembly's embedded Translations
 * resources for the current UI culture. It optionally passes the found string through Converter.
 * When no entry exists, it falls back to the key itself, so untranslated keys show as their raw
 * text.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Translations
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "BrireDor.Translations.Translations";

        public string Text { get; set; }
        public IValueConverter Converter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {

            if (Text == null) return null;

            ResourceManager resourceManager = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);

            CultureInfo ci = CultureInfo.CurrentUICulture;
            string translation = resourceManager.GetString(Text, ci);
            if (translation != null)
            {
                if (Converter != null)
                {
                    // The converter's result replaces the translation only when it is non-null; a
                    // null result keeps the unconverted string.
                    translation = Converter.Convert(translation, typeof(string), null, CultureInfo.CurrentUICulture)?.ToString() ?? translation;
                }
            }
            else
            {
                translation = Text;
            }

            return translation;
        }
    }
}
