/*
 * Test buttons for the notification system, plus one that opens the shop. Each method shows a
 * "Test notification" with the same icon and identical remaining arguments. Only the
 * UINotificationParameters preset differs, naming a top, middle or bottom placement in a small or
 * big size. The methods are public and take no parameters, so they can be wired directly to UI
 * Button onClick events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NotificationDebug : MonoBehaviour
{
    /// <summary>
    /// Sprite passed to every test notification; assigned in the inspector.
    /// </summary>
    public Sprite icon;
	
    /// <summary>
    /// The preset names the placement and size; the other arguments match every sibling method.
    /// </summary>
    public void TopSmall()
    {
        UINotification.ShowNotification(icon,
		                                "Test notification", 
		                                0,
		                                true, 
		                                null, 
		                                UINotificationParameters.TopSmall);
    }
	
    public void TopBig()
    {
        UINotification.ShowNotification(icon,
                                        "Test notification",
                                        0,
                                        true,
                                        null,
                                        UINotificationParameters.TopBig);
    }
	
    public void MiddleSmall()
    {
        UINotification.ShowNotification(icon,
		                                "Test notification", 
		                                0,
		                                true, 
		                                null, 
		                                UINotificationParameters.MiddleSmall);
    }
	
    /// <summary>
    /// Same arguments as MiddleSmall, with only the big middle preset swapped in.
    /// </summary>
    public void MiddleBig()
    {
        UINotification.ShowNotification(icon,
		                                "Test notification", 
		                                0,
		                                true, 
		                                null, 
		                                UINotificationParameters.MiddleBig);
    }
	
    public void BottomSmall()
    {
        UINotification.ShowNotification(icon,
		                                "Test notification", 
		                                0,
		                                true, 
		                                null, 
		                                UINotificationParameters.BottomSmall);
    }
	
    public void BottomBig()
    {
        UINotification.ShowNotification(icon,
		                                "Test notification", 
		                                0,
		                                true, 
		                                null, 
		                                UINotificationParameters.BottomBig);
    }
	
    /// <summary>
    /// Opens the shop through its shared instance, letting the shop be reached from the same debug
    /// screen.
    /// </summary>
    public void OpenShop()
    {
        ShopUI.Instance.Show();
    }
    
}
