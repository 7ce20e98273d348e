using Xamarin.Forms;
using BrireDor.Droid.Effects;

[assembly: ResolutionGroupName("BrireDor.Effects")]
[assembly: ExportEffect(typeof(CircleBackgroundEffect), "CircleBackgroundEffect")]
[assembly: ExportEffect(typeof(DisableScrollbarEffect), "DisableScrollbarEffect")]
[assembly: ExportEffect(typeof(EditorEffect), "EditorEffect")]
[assembly: ExportEffect(typeof(ElevationEffect), "ElevationEffect")]
[assembly: ExportEffect(typeof(MaxLinesEffect), "MaxLinesEffect")]
[assembly: ExportEffect(typeof(RoundCornersBackgroundEffect), "RoundCornersBackgroundEffect")]
[assembly: ExportEffect(typeof(ScrollModeEffect), "ScrollModeEffect")]
[assembly: ExportEffect(typeof(SliderEffect), "SliderEffect")]
