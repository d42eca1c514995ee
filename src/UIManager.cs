using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of the open windows' canvases; the last one is on top. The pause ends when the last
/// window goes. A window that comes on top because another closed counts as on top from the next
/// frame, so one Escape closes one window.
/// </summary>
public static class UIManager
{
    private static List<Canvas> open = new List<Canvas>();
    private static int removedFrame = -1;

    /// <summary>
    /// The open windows; one destroyed without being removed is no longer open.
    /// </summary>
    private static List<Canvas> windows
    {
        get
        {
            open.RemoveAll(x => x == null);
            return open;
        }
    }

    public static void SetToFront(Canvas canvas)
    {
        windows.Remove(canvas);
        windows.Add(canvas);
        for (int i = 0; i < open.Count; i++)
        {
            open[i].sortingOrder = i + 1;
        }
    }

    public static bool isTopWindow(Canvas canvas)
    {
        return removedFrame != Time.frameCount && windows.Count > 0 && windows[windows.Count - 1] == canvas;
    }

    public static void Remove(Canvas canvas)
    {
        if (!windows.Remove(canvas))
        {
            return;
        }

        removedFrame = Time.frameCount;
        if (windows.Count == 0)
        {
            AppInfo.Instance.Pause = false;
        }
    }
}
