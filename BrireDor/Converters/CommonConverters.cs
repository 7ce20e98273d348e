/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace BrireDor.Converters
{
    class CommonConverters
    {
        public CommonConverters()
        {
        }
    }
}
