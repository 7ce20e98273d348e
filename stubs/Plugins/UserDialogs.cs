// Stand-in for Acr.UserDialogs: prompts are answered through the device stand-in's dialogs.
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public static partial class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogsImpl();

        /// <summary>
        /// This does nothing, whereas the library keeps this activity to show its dialogs on.
        /// </summary>
        public static void Init(object activity) { }
    }

    public enum InputType
    {
        Default,
        Number,
        Password,
    }

    public partial class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
        public string Value => Text;
    }

    public partial interface IUserDialogs
    {
        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null);
    }

    partial class UserDialogsImpl : IUserDialogs
    {
        // The device stand-in answers with the typed text, or with the cancel button's text to cancel.
        public async Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null)
        {
            // The placeholder, input type and cancel token go unused, unlike in the library's
            // prompt.
            var cancel = cancelText ?? "Cancel";
            var answer = await Dialogs.Open("prompt", title, message, new[] { okText ?? "Ok", cancel }).Result;
            return answer == null || answer == cancel ? new PromptResult(false, string.Empty) : new PromptResult(true, answer);
        }
    }
}
