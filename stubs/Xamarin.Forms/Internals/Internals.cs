// Stand-in for Xamarin.Forms.Internals: IDataTemplate, EnumerableExtensions, and the dialog hook the device stand-in answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Internals
{
    public partial interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public static partial class EnumerableExtensions
    {
        public static int IndexOf<T>(this IEnumerable<T> enumerable, T item)
        {
            if (enumerable == null) throw new ArgumentNullException(nameof(enumerable));
            var i = 0;
            foreach (var element in enumerable)
            {
                if (Equals(element, item)) return i;
                i++;
            }
            return -1;
        }
    }

    // Stand-in: an open alert, action sheet or prompt, answered by the device stand-in.
    public partial class Dialog
    {
        readonly TaskCompletionSource<string> _result = new TaskCompletionSource<string>();

        internal Dialog(string kind, string title, string message, string[] buttons)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons ?? new string[0];
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public string[] Buttons { get; }
        public Task<string> Result => _result.Task;

        public void Answer(string text)
        {
            lock (Dialogs.Open_) Dialogs.Open_.Remove(this);
            _result.TrySetResult(text);
        }
    }

    public static partial class Dialogs
    {
        internal static readonly List<Dialog> Open_ = new List<Dialog>();

        public static Dialog Current
        {
            get { lock (Open_) return Open_.LastOrDefault(); }
        }

        public static Dialog Open(string kind, string title, string message, string[] buttons)
        {
            var dialog = new Dialog(kind, title, message, buttons);
            lock (Open_) Open_.Add(dialog);
            return dialog;
        }
    }
}
