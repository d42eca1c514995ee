/*
 * On Start, the scene's DriverBlock car is replaced with the saved car. If there is no save, the
 * current car is saved first and then reloaded. A click saves the car again, shows cechPanel and
 * hides hidePanel. It then turns the build camera on or off according to isToCech.
 */
using UnityEngine;
using UnityEngine.UI;

public class CechBtn : MonoBehaviour
{
    public Transform cechPanel;
    public Transform hidePanel;
    public bool isToCech = true;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);

        if (CarSerializator.IsSavedCar() == true)
        {
            Destroy(FindObjectOfType<DriverBlock>().gameObject);
            CarSerializator.LoadCar(Vector3.zero);
        }
        else
        {
            // After saving and reloading, both branches leave a car in the same loaded form.
            CarSerializator.SaveCar(FindObjectOfType<DriverBlock>().gameObject);

            Destroy(FindObjectOfType<DriverBlock>().gameObject);
            CarSerializator.LoadCar(Vector3.zero);
        }
    }

    void OnClick()
    {
        CarSerializator.SaveCar(FindObjectOfType<DriverBlock>().gameObject);

        cechPanel.gameObject.SetActive(true);
        hidePanel.gameObject.SetActive(false);
        if(isToCech == true)
        {
            CameraMove.inst.enabled = true;
        }
        else
        {
            CameraMove.inst.enabled = false;
        }
    }
}
