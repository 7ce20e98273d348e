// Stand-in for Xamarin.Forms platform-specifics: On<T>() registry, iOSSpecific.Page.UseSafeArea, AndroidSpecific.Application.WindowSoftInputModeAdjust.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public partial interface IConfigPlatform { }

    public partial interface IConfigElement<out T> where T : Element
    {
        T Element { get; }
    }

    public partial interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
    }

    public partial interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    sealed class PlatformConfigurationRegistry<TElement> where TElement : Element
    {
        readonly TElement _element;
        readonly Dictionary<Type, object> _configs = new Dictionary<Type, object>();

        internal PlatformConfigurationRegistry(TElement element) { _element = element; }

        internal IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform
        {
            if (!_configs.TryGetValue(typeof(T), out var config))
                _configs[typeof(T)] = config = new Configuration<T, TElement>(_element);
            return (IPlatformElementConfiguration<T, TElement>)config;
        }
    }

    sealed class Configuration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        internal Configuration(TElement element) { Element = element; }
        public TElement Element { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed partial class Android : IConfigPlatform { }
    public sealed partial class iOS : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsElement = Xamarin.Forms.Page;

    public static partial class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);

        /// <summary>
        /// Unlike Xamarin.Forms, this stub has no GetUseSafeArea. Reading the value back needs
        /// element.GetValue(UseSafeAreaProperty).
        /// </summary>
        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);

        public static IPlatformElementConfiguration<iOS, FormsElement> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config, bool value)
        {
            SetUseSafeArea(config.Element, value);
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsElement = Xamarin.Forms.Application;

    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }

    public static partial class Application
    {
        public static readonly BindableProperty WindowSoftInputModeAdjustProperty =
            BindableProperty.Create("WindowSoftInputModeAdjust", typeof(WindowSoftInputModeAdjust), typeof(Application), WindowSoftInputModeAdjust.Pan);

        public static void SetWindowSoftInputModeAdjust(BindableObject element, WindowSoftInputModeAdjust value) => element.SetValue(WindowSoftInputModeAdjustProperty, value);

        public static IPlatformElementConfiguration<Android, FormsElement> UseWindowSoftInputModeAdjust(this IPlatformElementConfiguration<Android, FormsElement> config, WindowSoftInputModeAdjust value)
        {
            SetWindowSoftInputModeAdjust(config.Element, value);
            return config;
        }
    }
}
