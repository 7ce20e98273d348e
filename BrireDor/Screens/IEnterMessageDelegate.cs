/*
 * Callback contract for an entered message, awaited, with voice-used and text-edited flags.
 */
namespace BrireDor.Screens
{
    public interface IEnterMessageDelegate
    {
        System.Threading.Tasks.Task MessageEnteredAsync(string message, bool voice_used, bool text_edited);
    }
}
