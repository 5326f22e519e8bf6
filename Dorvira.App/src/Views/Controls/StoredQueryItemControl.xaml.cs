/*
 * Shows one stored query's title, description and date, and flips the item into view. The
 * constructor starts the element rotated 90 degrees about X, so it is edge-on. A storyboard handed
 * in through SetAnimation then runs when Loaded fires.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Dorvira.AppServices.DataModels;

namespace Dorvira.App.Views.Controls
{
    public partial class StoredQueryItemControl : UserControl
    {
        private Storyboard _storyboard;

        public StoredQueryDataModel Data { get; set; }

        public StoredQueryItemControl(StoredQueryDataModel data)
        {
            InitializeComponent();
            Data = data;

            // Renders the projected element from a cached bitmap while it animates.
            Self.CacheMode = new BitmapCache();
            
            Query.Text = data.Title;
            FilterParameter.Text = data.Description;
            Date.Text = data.CreateDate;

            Loaded += StoredQueryItemControl_Loaded;

            SetProjection();
        }

        private void SetProjection()
        {
            // A projection that already exists is kept, so a later call from Loaded does not reset
            // a rotation the animation has already changed.
            if (Self.Projection == null)
            {
                Self.Projection = new PlaneProjection { RotationX = 90d };
            }
        }

        void StoredQueryItemControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetProjection();

            if (_storyboard != null)
                _storyboard.Begin();
        }

        public void SetAnimation(Storyboard storyboard)
        {
            // Only the storyboard's first child is retargeted. First throws on a storyboard with
            // no children. To play on load, this must be called before Loaded fires.
            Storyboard.SetTarget(storyboard.Children.First(), Self);
            _storyboard = storyboard;
        }

    }
}
