// Stand-in for MahApps.Metro's dialogs (MahApps.Metro.Controls.Dialogs), which the package registry here does not serve.
// Message dialogs are plain message boxes; the input dialog is a small window with a text box.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle { Affirmative, AffirmativeAndNegative }

    public enum MessageDialogResult { Negative, Affirmative }

    public enum MetroDialogColorScheme { Theme, Accented, Inverted }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public static class DialogManager
    {
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            // Unlike MahApps, which shows the dialog inside the window and completes the task when
            // it closes, this stub blocks in a modal MessageBox, returns a finished task and
            // ignores settings.
            var result = MessageBox.Show(window, message, title, style == MessageDialogStyle.Affirmative ? MessageBoxButton.OK : MessageBoxButton.OKCancel);
            return Task.FromResult(result == MessageBoxResult.Cancel ? MessageDialogResult.Negative : MessageDialogResult.Affirmative);
        }

        /// <summary>Returns the text entered, or null when the dialog is cancelled.</summary>
        public static Task<string> ShowInputAsync(this MetroWindow window, string title, string message, MetroDialogSettings settings = null)
        {
            var input = new TextBox { Margin = new Thickness(0, 6, 0, 6) };
            var ok = new Button { Content = settings?.AffirmativeButtonText ?? "OK", IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 60 };
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = message });
            panel.Children.Add(input);
            panel.Children.Add(ok);
            var dialog = new Window { Title = title, Owner = window, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            ok.Click += (s, e) => dialog.DialogResult = true;
            return Task.FromResult(dialog.ShowDialog() == true ? input.Text : null);
        }
    }
}
