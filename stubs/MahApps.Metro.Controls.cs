// Stand-in for MahApps.Metro (MahApps.Metro.Controls), which the package registry here does not serve.
// Plain WPF controls with only the members ALMENEX uses, each doing its visible job simply.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A window whose content is laid out under its right window commands, with its flyouts over it.</summary>
    public class MetroWindow : Window
    {
        public FlyoutsControl Flyouts { get; set; }
        public WindowCommands RightWindowCommands { get; set; }

        /// <summary>
        /// Unlike MahApps, whose template draws a title bar holding the commands, this stub moves
        /// Content into a DockPanel under RightWindowCommands once, at initialization; content set
        /// later is not wrapped.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            var dock = new DockPanel();
            if (RightWindowCommands != null)
            {
                RightWindowCommands.HorizontalAlignment = HorizontalAlignment.Right;
                DockPanel.SetDock(RightWindowCommands, Dock.Top);
                dock.Children.Add(RightWindowCommands);
            }
            var content = Content as UIElement;
            Content = null;
            if (content != null)
                dock.Children.Add(content);
            var root = new Grid();
            root.Children.Add(dock);
            if (Flyouts != null)
                root.Children.Add(Flyouts);
            Content = root;
            base.OnInitialized(e);
        }
    }

    /// <summary>The buttons in a window's title row, side by side.</summary>
    public class WindowCommands : ItemsControl
    {
        public WindowCommands()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel)));
            ItemsPanel.VisualTree.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
        }
    }

    /// <summary>Holds the flyouts one over another on top of the window's content.</summary>
    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }

    public enum Position { Left, Right, Top, Bottom }

    /// <summary>A panel with a header at one side of the window, shown while IsOpen.</summary>
    public class Flyout : HeaderedContentControl
    {
        /// <summary>
        /// Opening and closing only toggle Visibility here, with none of the slide animation of
        /// MahApps flyouts.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(nameof(Position), typeof(Position), typeof(Flyout),
            new PropertyMetadata(Position.Left, (d, e) => ((Flyout)d).Place()));

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public Position Position { get => (Position)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }

        static Flyout()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            header.SetValue(TextElement.FontSizeProperty, 18.0);
            header.SetValue(FrameworkElement.MarginProperty, new Thickness(10));
            dock.AppendChild(header);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.ControlBrush);
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.AppendChild(dock);
            TemplateProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Flyout)) { VisualTree = border }));
        }

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            Place();
        }

        private void Place()
        {
            HorizontalAlignment = Position == Position.Left ? HorizontalAlignment.Left : Position == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Stretch;
            VerticalAlignment = Position == Position.Top ? VerticalAlignment.Top : Position == Position.Bottom ? VerticalAlignment.Bottom : VerticalAlignment.Stretch;
        }
    }

    /// <summary>A button that shows its Title.</summary>
    public class Tile : Button
    {
        /// <summary>
        /// Unlike MahApps, where Title is a separate text shown alongside Content, Title here is
        /// Content itself, so setting one replaces the other.
        /// </summary>
        public string Title { get => Content as string; set => Content = value; }
    }

    /// <summary>Shows its Badge beside its content.</summary>
    public class Badged : ContentControl
    {
        public static readonly DependencyProperty BadgeProperty = DependencyProperty.Register(nameof(Badge), typeof(object), typeof(Badged));

        public object Badge { get => GetValue(BadgeProperty); set => SetValue(BadgeProperty, value); }

        static Badged()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var badge = new FrameworkElementFactory(typeof(TextBlock));
            badge.SetBinding(TextBlock.TextProperty, new Binding(nameof(Badge)) { RelativeSource = RelativeSource.TemplatedParent });
            badge.SetValue(TextBlock.ForegroundProperty, Brushes.Red);
            badge.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            panel.AppendChild(badge);
            TemplateProperty.OverrideMetadata(typeof(Badged), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Badged)) { VisualTree = panel }));
        }
    }

    /// <summary>An on/off switch with a header; IsChecked is its state.</summary>
    public class ToggleSwitch : CheckBox
    {
        public object Header { get => Content; set => Content = value; }
    }

    public class MetroProgressBar : ProgressBar
    {
    }

    /// <summary>A tab whose header has a close button while CloseButtonEnabled.</summary>
    public class MetroTabItem : TabItem
    {
        public static readonly DependencyProperty CloseButtonEnabledProperty = DependencyProperty.Register(nameof(CloseButtonEnabled), typeof(bool), typeof(MetroTabItem));

        public bool CloseButtonEnabled { get => (bool)GetValue(CloseButtonEnabledProperty); set => SetValue(CloseButtonEnabledProperty, value); }

        public MetroTabItem()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetBinding(ContentPresenter.ContentProperty, new Binding());
            header.SetBinding(TextElement.FontSizeProperty, new Binding { Path = new PropertyPath(ControlsHelper.HeaderFontSizeProperty), Source = this });
            panel.AppendChild(header);
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "×");
            close.SetValue(FrameworkElement.MarginProperty, new Thickness(6, 0, 0, 0));
            close.SetBinding(VisibilityProperty, new Binding(nameof(CloseButtonEnabled)) { Source = this, Converter = new BooleanToVisibilityConverter() });
            close.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => (ItemsControl.ItemsControlFromItemContainer(this) as TabControl)?.Items.Remove(this)));
            panel.AppendChild(close);
            HeaderTemplate = new DataTemplate { VisualTree = panel };
        }
    }

    public static class ControlsHelper
    {
        public static readonly DependencyProperty HeaderFontSizeProperty = DependencyProperty.RegisterAttached("HeaderFontSize", typeof(double), typeof(ControlsHelper),
            new FrameworkPropertyMetadata(SystemFonts.MessageFontSize));

        public static void SetHeaderFontSize(UIElement element, double value) => element.SetValue(HeaderFontSizeProperty, value);
        public static double GetHeaderFontSize(UIElement element) => (double)element.GetValue(HeaderFontSizeProperty);
    }

    /// <summary>Watermark: a grey hint drawn in an empty text box.</summary>
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(TextBoxHelper),
            new PropertyMetadata(null, (d, e) =>
            {
                if (d is TextBox box)
                {
                    box.TextChanged -= ShowWatermark;
                    box.TextChanged += ShowWatermark;
                    ShowWatermark(box, null);
                }
            }));

        public static void SetWatermark(DependencyObject element, string value) => element.SetValue(WatermarkProperty, value);
        public static string GetWatermark(DependencyObject element) => (string)element.GetValue(WatermarkProperty);

        private static void ShowWatermark(object sender, TextChangedEventArgs e)
        {
            var box = (TextBox)sender;
            // Unlike MahApps, which draws the watermark in the control template, this stub
            // replaces the box's Background, so any Background set on the box is lost.
            box.Background = string.IsNullOrEmpty(box.Text)
                ? new VisualBrush(new TextBlock { Text = GetWatermark(box), Foreground = Brushes.Gray, Margin = new Thickness(3, 0, 0, 0) }) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left }
                : null;
        }
    }

    public class TimePickerBaseSelectionChangedEventArgs<T> : RoutedEventArgs
    {
        public TimePickerBaseSelectionChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }
        public T NewValue { get; }
    }

    /// <summary>A date picker beside a time box (HH:mm:ss); SelectedDate and SelectedTime hold the choice.</summary>
    public class DateTimePicker : ContentControl
    {
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DateTimePicker)d).SelectedDateChanged?.Invoke(d, new TimePickerBaseSelectionChangedEventArgs<DateTime?>((DateTime?)e.OldValue, (DateTime?)e.NewValue))));
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register(nameof(SelectedTime), typeof(TimeSpan?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DateTimePicker)d).SelectedTimeChanged?.Invoke(d, new TimePickerBaseSelectionChangedEventArgs<TimeSpan?>((TimeSpan?)e.OldValue, (TimeSpan?)e.NewValue))));

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public TimeSpan? SelectedTime { get => (TimeSpan?)GetValue(SelectedTimeProperty); set => SetValue(SelectedTimeProperty, value); }

        public event EventHandler<TimePickerBaseSelectionChangedEventArgs<DateTime?>> SelectedDateChanged;
        public event EventHandler<TimePickerBaseSelectionChangedEventArgs<TimeSpan?>> SelectedTimeChanged;

        /// <summary>
        /// The time is typed as hh:mm:ss text rather than picked from hour, minute and second lists
        /// as in MahApps; text that does not parse leaves SelectedTime unchanged.
        /// </summary>
        public DateTimePicker()
        {
            var date = new DatePicker();
            date.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(SelectedDate)) { Source = this, Mode = BindingMode.TwoWay });
            var time = new TextBox { MinWidth = 70 };
            time.SetBinding(TextBox.TextProperty, new Binding(nameof(SelectedTime)) { Source = this, Mode = BindingMode.TwoWay, StringFormat = "hh\\:mm\\:ss", TargetNullValue = "" });
            var panel = new DockPanel();
            DockPanel.SetDock(time, Dock.Right);
            panel.Children.Add(time);
            panel.Children.Add(date);
            Content = panel;
        }
    }
}
