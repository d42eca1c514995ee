using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of the open windows' canvases; the last one is on top. The pause ends when the last
/// window goes. A window that comes on top because another closed counts as on top from the next
/// frame, so one Escape closes one window.
/// </summary>
public static class UIManager
{
    private static List<Canvas> stack = new List<Canvas>();
    private static int removedFrame = -1;

    /// <summary>
    /// The open windows; one destroyed without being removed is no longer open.
    /// </summary>
    private static List<Canvas> windows
    {
        get
        {
            stack.RemoveAll(x => x == null);
            return stack;
        }
    }

    public static void SetToFront(Canvas canvas)
    {
        List<Canvas> open = windows;
        open.Remove(canvas);
        open.Add(canvas);
        for (int i = 0; i < open.Count; i++)
        {
            open[i].sortingOrder = i + 1;
        }
    }

    public static bool isTopWindow(Canvas canvas)
    {
        List<Canvas> open = windows;
        return removedFrame != Time.frameCount && open.Count > 0 && open[open.Count - 1] == canvas;
    }

    public static void Remove(Canvas canvas)
    {
        List<Canvas> open = windows;
        if (!open.Remove(canvas))
        {
            return;
        }

        removedFrame = Time.frameCount;
        if (open.Count == 0)
        {
            AppInfo.Instance.Pause = false;
        }
    }
}
