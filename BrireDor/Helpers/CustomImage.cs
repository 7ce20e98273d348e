/*
 * An Image subclass exposing long-press start and end events, which other code raises by calling
 * the two Invoke methods.
 */
using Xamarin.Forms;

namespace BrireDor.Helpers
{
    public class CustomImage : Image
    {
      
        public delegate void LongPress(object sender);
        public event LongPress LongPressStarted;
        public event LongPress LongPressEnded;

        public void InvokeLongPressStartedEvent()
        {
            this.LongPressStarted(this);
        }

        public void InvokeLongPressEndedEvent()
        {
            this.LongPressEnded(this);
        }
    }
}
