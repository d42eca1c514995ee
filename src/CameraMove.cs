/*
 * A free-flying build camera. Update moves it with the movement axes and turns it with the mouse
 * axes. While a block is selected, the camera looks at that block and the child mark sits on it. A
 * left click either places the active prefab against the block that was hit or selects the hit
 * block. Start disables the script; CechBtn turns it on and off. The block buttons read and change
 * activeBlock and selectBlock through inst.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CameraMove : MonoBehaviour
{
    float yRot;
    float xRot;
    public static CameraMove inst;
    public Transform activeBlock;
    public Transform selectBlock;
    Transform selectMark;

    // Use this for initialization
    void Start()
    {
        // Pitch is stored negated because it is applied as -xRot, so the starting angle is kept.
        xRot = -transform.eulerAngles.x;
        yRot = transform.eulerAngles.y;

        inst = this;

        // Start has already set inst, so the buttons can reach this script while it is off.
        inst.enabled = false;

        selectMark = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        // This moves at 3 units per second at full axis input, along the camera's own forward and
        // right.
        transform.position += transform.forward * CrossPlatformInputManager.GetAxis("Vertical") * 3 * Time.deltaTime;
        transform.position += transform.right   * CrossPlatformInputManager.GetAxis("Horizontal") * 3 * Time.deltaTime;

        yRot += CrossPlatformInputManager.GetAxis("Mouse X");
        xRot += CrossPlatformInputManager.GetAxis("Mouse Y");

        transform.rotation = Quaternion.Euler(-xRot, yRot, 0);

        if(selectBlock)
        {
            transform.LookAt(selectBlock, Vector3.up);
            selectMark.position = selectBlock.position;
            selectMark.rotation = selectBlock.rotation;

            // The angles are read back after LookAt, so free look carries on from the current view
            // when the selection is cleared.
            xRot = -transform.eulerAngles.x;
            yRot = transform.eulerAngles.y;
        }
        else
        {
            // With no selection, the mark is parked 10 units behind the camera.
            selectMark.position = transform.position - transform.forward * 10;
        }

        RaycastHit hit;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if(Physics.Raycast(ray, out hit, 100))
            {
                if(activeBlock)
                {
                    // The new block goes one unit along the hit normal from the hit block's
                    // centre. For example, clicking the top face of a block at (0,0,0) places it
                    // at (0,1,0).
                    selectBlock = Instantiate(activeBlock, hit.collider.transform.position + hit.normal, Quaternion.identity);
                    // Parenting under DriverBlock makes it part of the car. The delete and turn
                    // buttons only act on blocks with a parent.
                    selectBlock.SetParent(FindObjectOfType<DriverBlock>().transform);
                    activeBlock = null;
                }
                else
                {
                    selectBlock = hit.collider.transform;
                }
            }
        }
    }

    /// <summary>
    /// Clears the selection.
    /// </summary>
    public void Deselect()
    {
        selectBlock = null;
    }
}
