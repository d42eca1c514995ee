/*
 * A palette button. A click makes its prefab the one CameraMove will place, or clears it if it is
 * already active. Work repaints the button to show whether its prefab is the active one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeBlockBtn : MonoBehaviour
{
    public Transform blockPref;


    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
        // Polling every 0.1 s keeps the highlight right when activeBlock is changed elsewhere,
        // such as by placing a block.
        InvokeRepeating("Work", 0f, 0.1f);
    }

    void OnClick()
    {
        // Prefabs are matched by name, so a second click on the same button clears the choice.
        if(CameraMove.inst.activeBlock && CameraMove.inst.activeBlock.name.Equals(blockPref.name)) {
            CameraMove.inst.activeBlock = null;
            CameraMove.inst.Deselect();
        }
        else
        {
            CameraMove.inst.activeBlock = blockPref;
            CameraMove.inst.Deselect();
        }
    }

    void Work()
    {
        if(CameraMove.inst.activeBlock && CameraMove.inst.activeBlock.name.Equals(blockPref.name)) {
            GetComponent<Image>().color = new Color(1,1,1,1);
            GetComponent<Outline>().enabled = true;
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            GetComponent<Outline>().enabled = false;
        }
    }
}
