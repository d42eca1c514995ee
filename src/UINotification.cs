/*
 * ShowNotification copies the prefab, fills its icon, text and size, and keeps the settings in
 * fields. Update then adds unscaled time each frame. Once the delay has passed, it shows the panel
 * and moves it from a point off the screen edge to its anchored place over SLIDE_TIME. A click, or
 * with autoHide SHOW_TIME of showing, destroys the whole copy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An in-app notification: a copy of the "UINotification" prefab that shows after its delay, slides
/// in, and with autoHide goes by itself. A click calls onClick and closes it. It runs on real time,
/// so it also works while the game is paused.
/// </summary>
public class UINotification : MonoBehaviour
{
    private const string PREFAB_NAME = "UINotification";
    private const float SLIDE_TIME = 0.3f;
    private const float SHOW_TIME = 3f;

    public RectTransform panel;
    public Image icon;
    public Text text;
    public Button button;

    private float delay;
    private bool autoHide;
    private Action onClick;
    private UINotificationParameters parameters;
    private float timer;

    public static void ShowNotification(Sprite icon, string text, float delay, bool autoHide, Action onClick, UINotificationParameters parameters)
    {
        // Resources.Load gives the prefab's UINotification component, and Instantiate copies the
        // prefab, whose Update then starts counting.
        UINotification notification = Instantiate(Resources.Load<UINotification>(PREFAB_NAME));
        notification.icon.sprite = icon;
        notification.text.text = text;
        notification.delay = delay;
        notification.autoHide = autoHide;
        notification.onClick = onClick;
        notification.parameters = parameters;
        notification.panel.sizeDelta = parameters.size;
        // The panel stays hidden until Update sees that the delay has passed.
        notification.panel.gameObject.SetActive(false);
        notification.button.onClick.AddListener(notification.OnClick);
    }

    private void Update()
    {
        timer += Time.unscaledDeltaTime;
        // Seconds since the delay ended, negative while waiting: with a delay of 2 and a timer of
        // 1.5 this gives -0.5, and nothing shows.
        float shown = timer - delay;
        if (shown < 0)
        {
            return;
        }

        panel.gameObject.SetActive(true);
        Vector3 target = new Vector3(0, 0, 0);
        // This is the offset from the centre at which the panel touches the screen edge. At height
        // 600 with a panel 100 high it is 300 - 50 = 250. MIDDLE keeps y at 0.
        float edge = Screen.height / 2 - parameters.size.y / 2;
        if (parameters.anchor == UINotificationParameters.NotificationAchor.TOP)
        {
            target.y = edge;
        }
        else if (parameters.anchor == UINotificationParameters.NotificationAchor.BOTTOM)
        {
            target.y = -edge;
        }

        // The start moves off the target only along the slide axis. FROMTOP gives 300 + 50 = 350,
        // and FROMLEFT with width 400 gives -400 - 200 = -600.
        Vector3 start = target;
        switch (parameters.animation)
        {
            case UINotificationParameters.AnimationType.FROMTOP:
                start.y = Screen.height / 2 + parameters.size.y / 2;
                break;
            case UINotificationParameters.AnimationType.FROMBOTTOM:
                start.y = -Screen.height / 2 - parameters.size.y / 2;
                break;
            case UINotificationParameters.AnimationType.FROMLEFT:
                start.x = -Screen.width / 2 - parameters.size.x / 2;
                break;
        }
        // A linear slide: at shown 0.15 the panel is halfway, and from 0.3 on it stays at the
        // target.
        panel.anchoredPosition = start + (target - start) * Mathf.Min(shown / SLIDE_TIME, 1);

        // SHOW_TIME counts from the end of the delay, so it includes the slide.
        if (autoHide && shown >= SHOW_TIME)
        {
            Destroy(gameObject);
        }
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick();
        }
        Destroy(gameObject);
    }
}
