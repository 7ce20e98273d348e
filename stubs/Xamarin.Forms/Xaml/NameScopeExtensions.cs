// Stand-in for Xamarin.Forms' name scopes (NameScopeExtensions.FindByName), filled by the XAML loader's x:Name.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        internal static readonly ConditionalWeakTable<object, Dictionary<string, object>> Scopes = new ConditionalWeakTable<object, Dictionary<string, object>>();

        public static T FindByName<T>(this Element element, string name)
        {
            for (Element e = element; e != null; e = e.Parent)
                if (Scopes.TryGetValue(e, out var scope))
                    return scope.TryGetValue(name, out var value) ? (T)value : default(T);
            return default(T);
        }
    }
}
