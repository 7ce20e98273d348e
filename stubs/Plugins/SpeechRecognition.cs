// Stand-in for Plugin.SpeechRecognition: dictation hears nothing.
using System;
using Plugin.SpeechRecognition.Abstractions;

namespace Plugin.SpeechRecognition
{
    public static partial class CrossSpeechRecognition
    {
        public static ISpeechRecognizer Current { get; } = new SpeechRecognizerImplementation();
    }

    partial class SpeechRecognizerImplementation : ISpeechRecognizer
    {
        public IObservable<string> ContinuousDictation() => new Silence();

        sealed class Silence : IObservable<string>, IDisposable
        {
            /// <summary>
            /// The observer is never called, so no text, completion or error arrives, unlike the
            /// plugin's dictation.
            /// </summary>
            public IDisposable Subscribe(IObserver<string> observer) => this;
            public void Dispose() { }
        }
    }
}

namespace Plugin.SpeechRecognition.Abstractions
{
    public partial interface ISpeechRecognizer
    {
        IObservable<string> ContinuousDictation();
    }
}
