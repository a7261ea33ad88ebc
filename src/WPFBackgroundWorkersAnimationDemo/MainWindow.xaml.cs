/*
 * Provides a Behavior that shows and hides a separate window, driven by the bindable IsOpen
 * property. When IsOpen turns true, the behavior loads a Window from WindowUri or from the
 * built-in progress-bar XAML, gives it Owner and DataContext, and shows it modally or not
 * according to IsModal. When IsOpen turns false, it closes that window. The user's attempts to
 * close the window are cancelled and turned into a call to CloseCommand, so the bound source
 * decides when IsOpen goes false. The open window kept in _host is the state these steps share.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace WPFBackgroundWorkersAnimationDemo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

    }

    public class OpenWindowBehavior : Behavior<FrameworkElement>
    {
        #region IsOpen

        /// <summary>
        /// Two-way by default, so a binding to a source property writes back without Mode being
        /// set; the callback runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof (bool), typeof (OpenWindowBehavior),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsOpenChanged));

        public bool IsOpen
        {
            get { return (bool) GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private static void IsOpenChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as OpenWindowBehavior;

            // Keeps the designer from loading and showing a real window.
            if (DesignerProperties.GetIsInDesignMode(behavior))
                return;

            behavior.OnOpenChanged((bool) e.NewValue);
        }

        private void OnOpenChanged(bool opening)
        {
            // Before the behavior is attached, the change is replayed at Loaded priority until
            // attachment happens.
            if (AssociatedObject == null)
            {
                Dispatcher.BeginInvoke(new Action(() => OnOpenChanged(opening)), DispatcherPriority.Loaded);
                return;
            }

            // Turning false while nothing is open reaches CloseWindow with _host null and does
            // nothing.
            if (opening)
            {
                OpenWindow();
                return;
            }

            CloseWindow();
        }

        #endregion

        #region IsModal

        /// <summary>
        /// IsModal, Owner, WindowUri and DataContext are read only inside OpenWindow, so changing
        /// them while a window is open does not affect it; their change callbacks do nothing.
        /// </summary>
        public static readonly DependencyProperty IsModalProperty =
            DependencyProperty.Register("IsModal", typeof(bool), typeof(OpenWindowBehavior),
                new FrameworkPropertyMetadata(false, IsModalChanged));

        public bool IsModal
        {
            get { return (bool) GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        private static void IsModalChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Owner

        public static readonly DependencyProperty OwnerProperty =
            DependencyProperty.Register("Owner", typeof(Window), typeof(OpenWindowBehavior),
                new FrameworkPropertyMetadata(null, OwnerChanged));

        public Window Owner
        {
            get { return (Window)GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }

        private static void OwnerChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region CloseCommand

        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.Register("CloseCommand", typeof (ICommand), typeof (OpenWindowBehavior),
                new FrameworkPropertyMetadata(NullCommand.Instance, null, CoerceCloseCommand));

        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }

        /// <summary>
        /// A null CloseCommand is replaced by NullCommand, so window_Closing can call CanExecute
        /// and Execute without a null check.
        /// </summary>
        private static object CoerceCloseCommand(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
                return NullCommand.Instance;

            return baseValue;
        }

        /// <summary>
        /// Do-nothing command: CanExecute always returns true and Execute does nothing, so a close
        /// attempt with no command bound is cancelled and the window stays open. A single shared
        /// instance exists behind the private constructor.
        /// </summary>
        private class NullCommand : ICommand
        {

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
            }

            private EventHandler _canExec = delegate { };

            public event EventHandler CanExecuteChanged
            {
                add { _canExec += value; }
                remove { _canExec -= value; }
            }

            private NullCommand()
            {
            }

            public static NullCommand Instance
            {
                get { return _instance; }
            }

            static readonly NullCommand _instance = new NullCommand();
        }

        #endregion

        #region WindowUri

        public static readonly DependencyProperty WindowUriProperty =
            DependencyProperty.Register("WindowUri", typeof (Uri), typeof (OpenWindowBehavior),
                new FrameworkPropertyMetadata(null, WindowUriChanged));

        public Uri WindowUri
        {
            get { return (Uri)GetValue(WindowUriProperty); }
            set { SetValue(WindowUriProperty, value); }
        }

        private static void WindowUriChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        { }

        #endregion

        #region DataContext

        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(OpenWindowBehavior),
                new FrameworkPropertyMetadata(null, DataContextChanged));

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        private static void DataContextChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        private Window _host;

        private void CloseWindow()
        {
            if (_host != null)
            {
                // Unsubscribing first lets this Close go through, since window_Closing would
                // otherwise cancel it.
                _host.Closing -= window_Closing;
                _host.Close();
                _host = null;
            }
        }

        private void OpenWindow()
        {
            // The loaded XAML must have a Window as its root or the cast throws; the default is a
            // relative pack URI to a component in this assembly.
            var window = (Window)Application.LoadComponent(WindowUri ?? new Uri("/WPFBackgroundWorkersAnimationDemo;component/CircularProgressBar.xaml", UriKind.Relative));
            window.Owner = Owner;
            window.DataContext = DataContext;
            window.Closing += window_Closing;

            _host = window;

            // ShowDialog does not return until the window closes, which, with the Closing handler
            // in place, happens through CloseWindow once IsOpen turns false; until then OpenWindow
            // and the IsOpen change that called it stay on the stack.
            if (IsModal)
            {
                _host.ShowDialog();
            }
            else
            {
                _host.Show();
            }
        }
        private void window_Closing(object sender, CancelEventArgs e)
        {
            Window window = sender as Window;
            // Every close that does not come through CloseWindow is cancelled. The window stays
            // open until IsOpen turns false, which the close command may do once Closing returns.
            e.Cancel = true;
            if (CloseCommand.CanExecute(window.DialogResult))
            {
                // Deferred to Loaded priority so the command runs after this handler has returned,
                // with DialogResult (null unless set) as its parameter. Example: pressing the
                // title-bar close button cancels the close, then CloseCommand.Execute(null) runs
                // and may set the bound IsOpen source to false, which calls CloseWindow.
                Dispatcher.BeginInvoke(new Action(() => CloseCommand.Execute(window.DialogResult)), DispatcherPriority.Loaded);
            }
        }
    }
}
