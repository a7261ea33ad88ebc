/*
 * Opens and closes a separate window in response to a bindable IsOpen flag. When IsOpen becomes
 * true, a window is loaded from WindowUri (or a default XAML resource), given the Owner and
 * DataContext values, and shown either modelessly or modally depending on IsModal. When IsOpen
 * becomes false, the closing handler is detached and the window is closed. User attempts to close
 * the window are cancelled and forwarded to CloseCommand along with the window's DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using static System.ComponentModel.DesignerProperties;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace WPFBackgroundWorkerAnimationDemo.Animation
{
    public class OpenWindowBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Binds two-way by default, and its change callback is what opens or closes the window.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(OpenWindowBehavior),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsOpenChanged));

        public static readonly DependencyProperty IsModalProperty =
            DependencyProperty.Register("IsModal", typeof(bool), typeof(OpenWindowBehavior),
            new FrameworkPropertyMetadata(false, IsModalChanged));

        public static readonly DependencyProperty OwnerProperty =
            DependencyProperty.Register("Owner", typeof(Window), typeof(OpenWindowBehavior),
            new FrameworkPropertyMetadata(null, OwnerChanged));

        /// <summary>
        /// The NullCommand default plus the coercion callback keep the CloseCommand getter from
        /// returning null, so window_Closing calls it without a null check.
        /// </summary>
        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.Register("CloseCommand", typeof(ICommand), typeof(OpenWindowBehavior),
            new FrameworkPropertyMetadata(NullCommand.Instance, null, CoerceCloseCommand));

        public static readonly DependencyProperty WindowUriProperty =
            DependencyProperty.Register("WindowUri", typeof(Uri), typeof(OpenWindowBehavior),
            new FrameworkPropertyMetadata(null, WindowUriChanged));

        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(OpenWindowBehavior),
            new FrameworkPropertyMetadata(null, DataContextChanged));

        /// <summary>
        /// Holds the window created by OpenWindow. It is null when no window is open and is reset
        /// by CloseWindow.
        /// </summary>
        private Window _host;

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private static void IsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as OpenWindowBehavior;
            // In the designer the callback returns early, so no window is loaded at design time.
            if (GetIsInDesignMode(behavior))
                return;

            behavior.OnOpenChanged((bool)e.NewValue);
        }

        private void OnOpenChanged(bool opening)
        {
            // Before the behavior is attached, AssociatedObject is null. The call is re-queued at
            // Loaded priority, and keeps being re-queued until attachment, using the captured
            // value rather than the current IsOpen.
            if (AssociatedObject == null)
            {
                Dispatcher.BeginInvoke(
                    () => OnOpenChanged(opening),
                    DispatcherPriority.Loaded);
                return;
            }

            if (opening)
            {
                OpenWindow();
            }
            else
            {
                CloseWindow();
            }
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            var window = sender as Window;
            // The close is always cancelled here. If CanExecute returns false, nothing else
            // happens and the window stays open; otherwise the command runs later on the
            // dispatcher, outside the Closing event.
            e.Cancel = true;

            if (CloseCommand.CanExecute(window.DialogResult))
            {
                Dispatcher.BeginInvoke(
                    () => CloseCommand.Execute(window.DialogResult),
                    DispatcherPriority.Loaded);
            }
        }

        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        private static void IsModalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Window Owner
        {
            get { return (Window)GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }

        private static void OwnerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }

        /// <summary>
        /// Replaces a null CloseCommand with the shared NullCommand instance.
        /// </summary>
        private static object CoerceCloseCommand(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
            {
                return NullCommand.Instance;
            }

            return baseValue;
        }

        public Uri WindowUri
        {
            get { return (Uri)GetValue(WindowUriProperty); }
            set { SetValue(WindowUriProperty, value); }
        }

        private static void WindowUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        private static void DataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void CloseWindow()
        {
            if (_host != null)
            {
                // Unsubscribing before Close is required; otherwise window_Closing would cancel
                // this programmatic close as well.
                _host.Closing -= window_Closing;
                _host.Close();
                _host = null;
            }
        }

        private void OpenWindow()
        {
            // The default URI is used when WindowUri is null. A resource whose root element is not
            // a Window makes the cast throw.
            Window window = (Window)Application.LoadComponent(WindowUri ?? new Uri("/WPFBackgroundWorkersAnimationDemo;component/CircularProgressBar.xaml", UriKind.Relative));
            window.Owner = Owner;
            window.DataContext = DataContext;
            window.Closing += window_Closing;

            // _host is assigned before showing the window. ShowDialog blocks until the dialog
            // closes, so a later IsOpen change handled during the modal loop needs _host already
            // set for CloseWindow to find the window.
            _host = window;

            if (!IsModal)
            {
                _host.Show();
            }
            else
            {
                _host.ShowDialog();
            }
        }

        /// <summary>
        /// Accepts any parameter and does nothing. With no command bound, a user close request is
        /// cancelled and then ignored, so the window stays open until IsOpen turns false.
        /// </summary>
        private class NullCommand : ICommand
        {
            private static NullCommand _instance = new NullCommand();

            private NullCommand()
            {
            }

            public static NullCommand Instance
            {
                get { return _instance; }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
            }

            public event EventHandler CanExecuteChanged = delegate { };
        }
    }
}
