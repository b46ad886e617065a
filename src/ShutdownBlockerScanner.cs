using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace ShowStopper;

/// <summary>A row of the main window's list: one window that has told Windows not to shut down yet.</summary>
public record ShutdownBlocker(uint Pid, string Title, string Reason, string Path);

/// <summary>
/// Scans the top-level windows, hidden ones included, through user32 for those that block shutdown.
/// </summary>
internal static class ShutdownBlockerScanner
{
    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll")]
    private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern bool ShutdownBlockReasonQuery(IntPtr hWnd, StringBuilder? buffer, ref uint length);

    [DllImport("user32.dll")]
    private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetWindowTextLength(IntPtr hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

    public static List<ShutdownBlocker> Scan()
    {
        var blockers = new List<ShutdownBlocker>();
        EnumWindows((hWnd, _) =>
        {
            // A first call without a buffer tells whether the window blocks, and how long its reason is.
            uint length = 0;
            if (!ShutdownBlockReasonQuery(hWnd, null, ref length))
                return true;
            var reason = new StringBuilder((int)length);
            ShutdownBlockReasonQuery(hWnd, reason, ref length);

            var title = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, title, title.Capacity);
            GetWindowThreadProcessId(hWnd, out var pid);
            blockers.Add(new ShutdownBlocker(pid, title.Length > 0 ? title.ToString() : "Untitled",
                reason.ToString(), ExecutablePath(pid)));
            return true;
        }, IntPtr.Zero);
        return blockers;
    }

    private static string ExecutablePath(uint pid)
    {
        try
        {
            using var process = Process.GetProcessById((int)pid);
            return process.MainModule?.FileName ?? "";
        }
        catch (Win32Exception)
        {
            // Lack of rights: the row says so and the scan goes on.
            return "Access denied (use 'Relaunch as admin')";
        }
    }
}
