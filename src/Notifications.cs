/*
 * On Android only, Start schedules three local notifications with ids 1 to 3. They fire after
 * delay, 2 × delay and 3 × delay seconds; for example, a delay of 3600 gives one, two and three
 * hours. Each has the title and a randomly chosen text from AppInfo's notifications array.
 */
using System;
using UnityEngine;

public class Notifications : MonoBehaviour
{
    public int delay;
    public string title;
    public string[] strings;
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
           
            // The integer Random.Range excludes its upper bound, so the index stays within the
            // array.
            LocalNotification.SendNotification(1, TimeSpan.FromSeconds(delay), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0,AppInfo.Instance.notifications.Length)]);
            LocalNotification.SendNotification(2, TimeSpan.FromSeconds(delay*2), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0,AppInfo.Instance.notifications.Length)]);
            LocalNotification.SendNotification(3, TimeSpan.FromSeconds(delay*3), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0,AppInfo.Instance.notifications.Length)]);
        }
    }
}
