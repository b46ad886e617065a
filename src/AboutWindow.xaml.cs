/*
 * Shows an About dialog: the constructor fills the AboutText control from a fixed text block, one
 * button opens a web address in the default browser, and another closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ShowStopper;

public partial class AboutWindow : Window
{
    /// <summary>
    /// Verbatim string, so doubled quotes become literal quotes and line breaks are kept; it begins
    /// and ends with a newline, which the constructor trims.
    /// </summary>
    private readonly string _aboutText = @"
ShowStopper helps you find programs that show up in Windows' shutdown / restart dialog.

What it does
- Finds programs that tell Windows ""don't shut down yet"" and shows them in a list.
- Detects mysterious ""Untitled"" entries with a generic icon that don't always appear in Task Manager.
- Shows simple, helpful info: process ID (PID), executable path, window title, and any shutdown-block reason text.

How to use
1. Click 'Refresh' to scan the system.
2. Select an item and click 'Details' (or double‑click) to see full information.
3. Use 'Reveal in Explorer' to open the program file location.
4. If a process needs elevated access to inspect, use 'Relaunch as admin'.

Why it's useful
- Lets you investigate what's blocking shutdown without restarting the PC.
- Makes it easier to identify hidden or poorly labeled apps so you can decide whether to close them or seek updates/support.

Safety note
- The tool only reads system information to help you identify processes. It does not change your system or restart anything unless you explicitly take an action.
";

    public AboutWindow()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates the AboutText control from the XAML.
        AboutText.Text = _aboutText.Trim();
    }

    private void OpenHtmlButton_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            // UseShellExecute lets the shell hand the address to the default browser; without it
            // the address would be treated as an executable and fail to start.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "https://author.example",
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            // Failures stay inside the dialog as a message box rather than propagating.
            MessageBox.Show(this, $"Failed to open website: {ex.Message}", "Open Website", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void CloseButton_Click(object? sender, RoutedEventArgs e)
    {
        Close();
    }
}
