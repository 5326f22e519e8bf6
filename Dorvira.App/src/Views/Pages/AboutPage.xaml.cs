using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Microsoft.Phone.Shell;
using Telerik.Windows.Controls;

namespace Dorvira.App.Views.Pages
{
    public partial class AboutPage : ApplicationPageBase
    {
        public static readonly DependencyProperty IsCounterVisibleProperty = DependencyProperty.Register(
            "IsCounterVisible",
            typeof(bool),
            typeof(AboutPage),
            new PropertyMetadata(false, PropertyChangedCallback));

        private IFluentAppBar<AboutPageViewModel> _fluentAppBar;

        public AboutPage()
        {
            InitializeComponent();
            InitializeBindings();

            Loaded += AboutPage_Loaded;
        }

        private void AboutPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again when the page comes back, as from the mail or store task, so the
            // bar is set up once and each tap runs once.
            if (_fluentAppBar == null)
                _fluentAppBar = AppBar.Setup<AboutPageViewModel>(this)
                    .First((b, vm) => vm.SendEmail())
                    .Second((b, vm) => vm.RateApp());
        }

        private void InitializeBindings()
        {
            // With no explicit source, the binding follows the DataContext the view model is set to later.
            var isCounterVisibleBinding = new Binding
            {
                Path = new PropertyPath("IsCounterVisible")
            };

            SetBinding(IsCounterVisibleProperty, isCounterVisibleBinding);
        }

        public bool IsCounterVisible
        {
            get { return (bool)GetValue(IsCounterVisibleProperty); }
            set { SetValue(IsCounterVisibleProperty, value); }
        }

        private void ShowCounter()
        {
            // Slides the counter in from 800 pixels to the right over 700 ms.
            RadAnimationManager.Play(CounterContainer, new RadMoveXAnimation
            {
                StartX = 800,
                EndX = 0,
                Easing = new CubicEase(),
                Duration = new Duration(System.TimeSpan.FromMilliseconds(700))
            });

            CounterContainer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs on every change: a change to true plays the slide-in and makes the counter visible,
        /// and a change back to false hides it.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (AboutPage)dependencyObject;
            if ((bool)dependencyPropertyChangedEventArgs.NewValue)
                control.ShowCounter();
            else
                control.CounterContainer.Visibility = Visibility.Collapsed;
        }
    }
}
