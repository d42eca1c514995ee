/*
 * Holds the size, anchor and slide direction that UINotification reads each frame. Each preset
 * pairs an anchor with a size and with a slide from its own side of the screen. The MIDDLE presets
 * slide in from the left.
 */
using UnityEngine;

/// <summary>
/// Where an in-app notification shows, how big, and how it slides in.
/// </summary>
public class UINotificationParameters
{
    public enum NotificationAchor
    {
        TOP,
        MIDDLE,
        BOTTOM
    }

    public enum AnimationType
    {
        FROMTOP,
        FROMLEFT,
        FROMBOTTOM
    }

    /// <summary>
    /// Width and height in the units of the panel's sizeDelta, which UINotification sets straight
    /// from size and also halves to find the screen-edge positions.
    /// </summary>
    private static readonly Vector2 SMALL = new Vector2(400, 100);
    private static readonly Vector2 BIG = new Vector2(600, 200);

    public Vector2 size;
    public NotificationAchor anchor;
    public AnimationType animation;

    public UINotificationParameters(Vector2 size, NotificationAchor anchor, AnimationType animation)
    {
        this.size = size;
        this.anchor = anchor;
        this.animation = animation;
    }

    /// <summary>
    /// Each preset getter builds a new object, so changing the fields of one caller's copy leaves
    /// the presets and other callers untouched.
    /// </summary>
    public static UINotificationParameters TopSmall
    {
        get { return new UINotificationParameters(SMALL, NotificationAchor.TOP, AnimationType.FROMTOP); }
    }

    public static UINotificationParameters TopBig
    {
        get { return new UINotificationParameters(BIG, NotificationAchor.TOP, AnimationType.FROMTOP); }
    }

    public static UINotificationParameters MiddleSmall
    {
        get { return new UINotificationParameters(SMALL, NotificationAchor.MIDDLE, AnimationType.FROMLEFT); }
    }

    public static UINotificationParameters MiddleBig
    {
        get { return new UINotificationParameters(BIG, NotificationAchor.MIDDLE, AnimationType.FROMLEFT); }
    }

    public static UINotificationParameters BottomSmall
    {
        get { return new UINotificationParameters(SMALL, NotificationAchor.BOTTOM, AnimationType.FROMBOTTOM); }
    }

    public static UINotificationParameters BottomBig
    {
        get { return new UINotificationParameters(BIG, NotificationAchor.BOTTOM, AnimationType.FROMBOTTOM); }
    }
}
