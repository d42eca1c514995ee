/*
 * A button that turns the selected block 90 degrees about axis. Multiplying on the right makes
 * this a local-space turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnBlockXYZ : MonoBehaviour
{
    public Vector3 axis = new Vector3(1,0,0);
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    
    void OnClick()
    {
        // Only blocks parented into the car can be turned.
        if(CameraMove.inst.selectBlock && CameraMove.inst.selectBlock.parent)
        {
            CameraMove.inst.selectBlock.rotation *= Quaternion.AngleAxis(90, axis);
        }
    }
}
