/*
 * Gives the main window's buttons their work. Refresh fills the list from a scan of
 * shutdown-blocking windows, while Details and Reveal act on the selected row through
 * SelectedBlocker, which shows a prompt and yields null when nothing is selected. Relaunch starts
 * this executable again elevated and closes the current instance only after that start succeeds.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace ShowStopper;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    private void RefreshButton_Click(object? sender, RoutedEventArgs e)
    {
        // Each click swaps in a new list from a fresh scan, so rows never pile up across
        // refreshes.
        BlockersList.ItemsSource = ShutdownBlockerScanner.Scan();
    }

    // Also the list's double-click handler.
    private void DetailsButton_Click(object? sender, RoutedEventArgs e)
    {
        if (SelectedBlocker() is not { } blocker)
            return;
        MessageBox.Show(this,
            $"PID: {blocker.Pid}\nPath: {blocker.Path}\nWindow title: {blocker.Title}\nReason: {blocker.Reason}",
            "Details", MessageBoxButton.OK, MessageBoxImage.Information);
    }

    private void RevealButton_Click(object? sender, RoutedEventArgs e)
    {
        // Explorer's /select switch opens the containing folder with the file highlighted, and the
        // quotes keep a path with spaces as one argument.
        if (SelectedBlocker() is { } blocker)
            Process.Start("explorer.exe", $"/select,\"{blocker.Path}\"");
    }

    private void RelaunchButton_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            // The runas verb asks for elevation; cancelling its prompt throws like a failed start.
            Process.Start(new ProcessStartInfo
            {
                FileName = Environment.ProcessPath,
                UseShellExecute = true,
                Verb = "runas"
            });
            // Reached only when Process.Start did not throw, so a cancelled prompt leaves this
            // instance running.
            Application.Current.Shutdown();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"Failed to relaunch as admin: {ex.Message}", "Relaunch as admin", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void AboutButton_Click(object? sender, RoutedEventArgs e)
    {
        new AboutWindow { Owner = this }.ShowDialog();
    }

    private ShutdownBlocker? SelectedBlocker()
    {
        if (BlockersList.SelectedItem is ShutdownBlocker blocker)
            return blocker;
        MessageBox.Show(this, "Select an item in the list first.", "No selection", MessageBoxButton.OK, MessageBoxImage.Information);
        return null;
    }
}
