using Microsoft.Phone.Controls;

namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Gives the application frame to code that is not handed it; Init must run first.
    /// </summary>
    public static class FrameResolver
    {
        public static PhoneApplicationFrame Frame { get; private set; }

        public static void Init(PhoneApplicationFrame frame)
        {
            Frame = frame;
        }
    }
}
