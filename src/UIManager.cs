using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of the open windows' canvases; the last one is on top. The pause ends when the last
/// window goes.
/// </summary>
public static class UIManager
{
    private static List<Canvas> windows = new List<Canvas>();

    public static void SetToFront(Canvas canvas)
    {
        windows.Remove(canvas);
        windows.Add(canvas);
        for (int i = 0; i < windows.Count; i++)
        {
            if (windows[i] != null)
            {
                windows[i].sortingOrder = i + 1;
            }
        }
    }

    public static bool isTopWindow(Canvas canvas)
    {
        // A window destroyed without being removed is no longer open.
        windows.RemoveAll(x => x == null);
        return windows.Count > 0 && windows[windows.Count - 1] == canvas;
    }

    public static void Remove(Canvas canvas)
    {
        if (windows.Remove(canvas) && windows.Count == 0)
        {
            AppInfo.Instance.Pause = false;
        }
    }
}
