/*
 * Lets the user write and send a message and moves the title between the page and the message
 * panel as the orientation changes. The constructor stores the portrait margins from the markup so
 * that portrait layout can be restored after landscape. It also keeps the page's backward send
 * transition, which flips between Out and In when the view model's SendSuccess changes. The
 * app-bar send button takes focus off the message box and then calls the view model's Send.
 */
using System.ComponentModel;
using System.Windows;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.DomainLogic;
using Caliburn.Micro;
using Controls.Toolkit.Transitions.Transitions;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Dorvira.App.Controls.AppBarBind;
using System.Windows.Controls;
using Transitions = Controls.Toolkit.Transitions.Transitions.Transitions;

namespace Dorvira.App.Views.Pages
{
    public partial class MessagePage : SipReadyPage
    {
        /// <summary>
        /// Both margins are read once in the constructor, so they hold the layout defined in markup
        /// for portrait.
        /// </summary>
        private readonly Thickness _portraitTitleMargin;
        private readonly Thickness _portraitMessagePanelMargin;

        private MessagePageViewModel ViewModel
        {
            get { return (MessagePageViewModel) DataContext; }
        }

        /// <summary>
        /// The backward part of the page's navigation-out transition; the cast needs that
        /// transition to be a SendTransition.
        /// </summary>
        private SendTransition _sendTransition;

        private IFluentAppBar<MessagePageViewModel> _fluentAppBar;

        public MessagePage()
        {
            InitializeComponent();

            OrientationChanged += OnOrientationChanged;
            Loaded += PageLoaded;

            _portraitTitleMargin = Title.Margin;
            _portraitMessagePanelMargin = MessagePanel.Margin;

            var outTransition = (NavigationOutTransition)GetValue(TransitionService.NavigationOutTransitionProperty);
            _sendTransition = (SendTransition)outTransition.Backward;
        }

        public override ScrollViewer GetScrollViewer()
        {
            return Scroll;
        }

        private void PageLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Loaded fires again when the page comes back, so the bar is set up once and the
            // handler is removed before it is added; otherwise one tap would send twice.
            if (_fluentAppBar == null)
                _fluentAppBar = AppBar
                    .Setup<MessagePageViewModel>(this)
                    .First(Send, vm => vm.CanSend);

            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only SendSuccess matters here: on success the transition plays Out, and otherwise it
            // plays In.
            if(propertyChangedEventArgs.PropertyName != "SendSuccess")
                return;

            _sendTransition.Mode = ViewModel.SendSuccess
                                       ? Transitions.SendTransitionMode.Out
                                       : Transitions.SendTransitionMode.In;
        }

        private void Send(IApplicationBarIconButton button, MessagePageViewModel vm)
        {
            // Moves focus to the page, off the message box, before the view model sends.
            Focus();
            vm.Send();
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs orientationChangedEventArgs)
        {
            switch (orientationChangedEventArgs.Orientation)
            {
                case PageOrientation.PortraitUp:
                    // In portrait the message box may grow to 420 and the system tray is hidden.
                    MessageBox.MaxHeight = 420;
                    SystemTray.Opacity = 0.0;

                    // The title is removed from both possible parents before it is inserted,
                    // because a UI element can have only one parent. It then goes first in
                    // LayoutRoot.
                    MessagePanel.Children.Remove(Title);
                    LayoutRoot.Children.Remove(Title);
                    LayoutRoot.Children.Insert(0, Title);

                    MessagePanel.Margin = _portraitMessagePanelMargin;
                    Title.Margin = _portraitTitleMargin;

                    break;
                // Any orientation other than PortraitUp lands here, including PortraitDown, which
                // gets neither of the margin changes below.
                default:
                    // In landscape the message box is capped at 200, the tray is made almost
                    // opaque and the title is moved to the top of the message panel.
                    MessageBox.MaxHeight = 200;
                    SystemTray.Opacity = 0.99;

                    LayoutRoot.Children.Remove(Title);
                    MessagePanel.Children.Remove(Title);
                    MessagePanel.Children.Insert(0, Title);

                    // The extra 72 goes on the side the rotation frees: for LandscapeLeft the
                    // panel's left margin becomes 72, and for LandscapeRight its right margin
                    // does. All other sides keep the portrait values.
                    if (orientationChangedEventArgs.Orientation == PageOrientation.LandscapeLeft)
                    {
                        MessagePanel.Margin = new Thickness(72, _portraitMessagePanelMargin.Top,
                            _portraitMessagePanelMargin.Right, _portraitMessagePanelMargin.Bottom);
                        Title.Margin = new Thickness(12, 24, Title.Margin.Right, 12);
                    }
                    else if (orientationChangedEventArgs.Orientation == PageOrientation.LandscapeRight)
                    {
                        MessagePanel.Margin = new Thickness(_portraitMessagePanelMargin.Left,
                            _portraitMessagePanelMargin.Top, 72, _portraitMessagePanelMargin.Bottom);
                        Title.Margin = new Thickness(12, 24, 90, 0);
                    }
                    break;
            }
        }

        private void MessageBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Puts the caret after the last character with an empty selection each time the text
            // changes.
            MessageBox.Select(MessageBox.Text.Length, 0);
        }
    }
}
