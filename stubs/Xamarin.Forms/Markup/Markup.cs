// Stand-in for Xamarin.Forms.Markup (C# markup helpers): Bind, Row, Column, RowSpan.
namespace Xamarin.Forms.Markup
{
    public static partial class BindableObjectExtensions
    {
        public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".") where TBindable : BindableObject
        {
            bindable.SetBinding(targetProperty, new Binding(path));
            return bindable;
        }
    }

    public static partial class GridExtensions
    {
        public static TBindable Row<TBindable>(this TBindable bindable, int row) where TBindable : BindableObject
        {
            Grid.SetRow(bindable, row);
            return bindable;
        }

        public static TBindable Column<TBindable>(this TBindable bindable, int column) where TBindable : BindableObject
        {
            Grid.SetColumn(bindable, column);
            return bindable;
        }

        public static TBindable RowSpan<TBindable>(this TBindable bindable, int span) where TBindable : BindableObject
        {
            Grid.SetRowSpan(bindable, span);
            return bindable;
        }
    }
}
