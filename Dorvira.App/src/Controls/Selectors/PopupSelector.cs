using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Phone.Controls;
using Telerik.Windows.Controls;

namespace Dorvira.App.Controls.Selectors
{
    /// <summary>
    /// Селектор, который открывает полноэкранное диалоговое <see cref="RadWindow"/> с набором значений
    /// и управляет таким окном. Абстрактный - наследуему реализовать вставку нужного контрола и его управление
    /// </summary>
    public abstract class PopupSelector<T> : Control
    {
        /// <summary>
        /// dependendy property для входного набора данных
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items",
                                        typeof (IEnumerable<T>),
                                        typeof (PopupSelector<T>),
                                        new PropertyMetadata(null, PropertyChangedCallback));

        /// <summary>
        /// dependendy property для открыт/закрыт попап
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen",
                                        typeof (bool),
                                        typeof (PopupSelector<T>),
                                        new PropertyMetadata(false, IsOpenChanged));

        /// <summary>
        /// dependendy property для закрытия по выбору
        /// </summary>
        public static readonly DependencyProperty CloseAfterSelectionProperty =
            DependencyProperty.Register("CloseAfterSelection",
                                        typeof (bool),
                                        typeof (PopupSelector<T>),
                                        new PropertyMetadata(true));

        /// <summary>
        /// dependendy property для шаблона элемента
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate",
            typeof (DataTemplate),
            typeof (PopupSelector<T>),
            new PropertyMetadata(null));

        /// <summary>
        /// dependendy property для заголовка
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof (string),
            typeof (PopupSelector<T>),
            new PropertyMetadata(null));

        /// <summary>
        /// dependendy property для выбранного элемента
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem",
            typeof (T),
            typeof (PopupSelector<T>),
            new PropertyMetadata(default(T)));

        /// <summary>
        /// попап
        /// </summary>
        protected RadWindow _popup;

        /// <summary>
        /// текущий выбранный элемент
        /// </summary>
        protected T _selectedItem;

        /// <summary>
        /// текущее состояние открытости/закрытости
        /// </summary>
        protected SelectorState _state;

        /// <summary>
        /// признак, что попап уже закрывается
        /// </summary>
        private bool _isClosing;

        /// <summary>
        /// абстрактный метод, вызывается при необходимости наполнения контента всплывающего окна
        /// </summary>
        protected abstract void OnContentState();

        /// <summary>
        /// абстрактный метод, указывает, можно ли выполнить вовзрат назад внутри popup
        /// </summary>
        protected abstract bool TryGoBack();

        /// <summary>
        /// колбэк для <see cref="ItemsProperty"/>
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            PopupSelector<T> popupSelector = (PopupSelector<T>)dependencyObject;
            // A cleared Items value reaches OnItemsChanged as null.
            popupSelector.OnItemsChanged((IEnumerable<T>) dependencyPropertyChangedEventArgs.NewValue);
        }

        protected virtual void OnItemsChanged(IEnumerable<T> newValue)
        {
        }


        /// <summary>
        /// ивент, стреляющий когда попап закрыт
        /// </summary>
        public event EventHandler Closed = delegate { };

        /// <summary>
        /// ивент, стреляющий когда попап открыт
        /// </summary>
        public event EventHandler Opened = delegate { };

        /// <summary>
        /// свойство шаблона элемента
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate) GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// свойство заголовка
        /// </summary>
        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// свойство выбранного элемента
        /// </summary>
        public T SelectedItem
        {
            get { return (T) GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// свойство открыт ли попап
        /// </summary>
        public bool IsOpen
        {
            get { return (bool) GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// свойство входного набора данных
        /// </summary>
        public IEnumerable<T> Items
        {
            get { return (IEnumerable<T>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// свойство закрытия по выбору
        /// </summary>
        public bool CloseAfterSelection
        {
            get { return (bool) GetValue(CloseAfterSelectionProperty); }
            set { SetValue(CloseAfterSelectionProperty, value); }
        }

        /// <summary>
        /// текущий PhoneApplicationPage
        /// </summary>
        private PhoneApplicationPage Page
        {
           get
           {
               var rootFrame = (PhoneApplicationFrame)Application.Current.RootVisual;
               return (PhoneApplicationPage)rootFrame.Content;
           }
        }

        /// <summary>
        /// ивент, стреляющий когда выбран элемент
        /// </summary>
        public event EventHandler<ItemSelectedEventArgs<T>> ItemSelected = delegate { };

        /// <summary>
        /// открыть попап
        /// </summary>
        private void Open()
        {
            InitializeIfNeeded();
            ApplyState(SelectorState.Content);
        }

        /// <summary>
        /// закрыть попап
        /// </summary>
        public void Close()
        {
            ApplyState(SelectorState.NotOpenedYet);
        }

        /// <summary>
        /// колбэк для <see cref="IsOpenProperty"/>
        /// </summary>
        private static void IsOpenChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var selector = (PopupSelector<T>)dependencyObject;
            if ((bool)e.NewValue)
                selector.Open();
            else
            {
                // With CloseAfterSelection false, clearing IsOpen leaves the window open. Outside
                // the Content state the clearing comes from ApplyState, which is already closing.
                if (selector.CloseAfterSelection && selector._state == SelectorState.Content)
                    selector.Close();
            }
        }

        /// <summary>
        /// инициализация попапа при необходимости
        /// </summary>
        private void InitializeIfNeeded()
        {
            if (_popup != null)
                return;

            // Created once on first open and reused for every later opening of this selector.
            _popup = new RadWindow
                        {
                            IsFullScreen = true, 
                            IsAnimationEnabled = false
                        };

            _popup.WindowClosing += WindowClosing;

            _popup.WindowOpened +=PopupOnWindowOpened;
            // Attached to the root of the page that is current at first open, so that page's
            // Content must be a Panel.
            var panel = (Panel)Page.Content;
            panel.Children.Add(_popup);
        }

        private void PopupOnWindowOpened(object sender, EventArgs eventArgs)
        {
            Opened(this, EventArgs.Empty);
        }

        /// <summary>
        /// изменить состояние в зависимости от нужного
        /// </summary>
        /// <param name="newState"></param>
        protected void ApplyState(SelectorState newState)
        {
            // Set before the switch so the WindowClosing raised by _popup.IsOpen = false sees a
            // state other than Content and lets the close through.
            _state = newState;
            switch (newState)
            {
                // Requires _popup, which only Open creates, so closing before the first open has
                // no window to close.
                case SelectorState.NotOpenedYet:
                    _popup.IsOpen = false;
                    // Changing IsOpen here re-enters IsOpenChanged, which leaves the close to this
                    // call, so Closed is raised once.
                    IsOpen = false;
                    Closed(this, EventArgs.Empty);
                    break;

                case SelectorState.ClosedAlready:
                    SelectedItem = _selectedItem;
                    // The source is pushed explicitly, so a binding that does not update on its
                    // own still receives the value before ItemSelected handlers run.
                    BindingExpression bindingExpression = GetBindingExpression(SelectedItemProperty);
                    if (bindingExpression != null)
                        bindingExpression.UpdateSource();
                    ItemSelected(this, new ItemSelectedEventArgs<T>(_selectedItem));
                    // With CloseAfterSelection false the window stays visible even though IsOpen
                    // turns false and Closed is raised.
                    if (CloseAfterSelection)
                        _popup.IsOpen = false;
                    IsOpen = false;
                    Closed(this, EventArgs.Empty);
                    break;

                case SelectorState.Content:
                    // Content is filled before the window is shown.
                    OnContentState();
                    _popup.IsOpen = true;
                    IsOpen = true;
                    break;
            }
        }

        /// <summary>
        /// Колбэк, реагирующий на закрытие окна
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Only a close request in the Content state is intercepted; closes caused by
            // ApplyState pass through.
            if (_state != SelectorState.Content)
                return;

            // The window never closes directly from Content; any real close comes later from
            // ApplyState after the animation.
            e.Cancel = true;

            // Requests arriving while the animation plays are cancelled without starting another
            // one.
            bool wasClosing = _isClosing;
            _isClosing = true;
     
            if (!wasClosing)
            {
                // OnContentState must have put an ItemSelector into the window's Content, or this
                // cast throws.
                var selector = (ItemSelector)_popup.Content;
                selector.PlayCloseAnimation(() =>
                                                {
                                                    if (!TryGoBack())
                                                        ApplyState(_state - 1);
                                                   
                                                    // Until this callback runs, every close request
                                                    // stays cancelled.
                                                    _isClosing = false;
                                                });
            }
        }
    }
}
