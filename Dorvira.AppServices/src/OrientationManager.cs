/*
 * Exposes the current page orientation of the application frame as a bindable property and raises
 * a change notification when the frame rotates.
 */
using Dorvira.PhoneServices;
using Caliburn.Micro;
using Microsoft.Phone.Controls;

namespace Dorvira.AppServices
{
    public class OrientationManager : PropertyChangedBase
    {
        private PhoneApplicationFrame _frame;

        public PhoneApplicationFrame Frame
        {
            get
            {
                // The frame is fetched and subscribed to only on the first read, so no Orientation
                // notification fires until Frame or Orientation has been read once.
                if (_frame == null)
                {
                    _frame = FrameResolver.Frame;
                    _frame.OrientationChanged += FrameOnOrientationChanged;
                }

                return _frame;
            }
        }

        public PageOrientation Orientation
        {
            get
            {
                return Frame.Orientation;
            }
        }

        private void FrameOnOrientationChanged(object sender, OrientationChangedEventArgs orientationChangedEventArgs)
        {
            NotifyOfPropertyChange("Orientation");
        }
    }
}
