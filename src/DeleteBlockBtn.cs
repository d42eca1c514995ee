using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Deletes the selected block, but only a block that has a parent, so the root DriverBlock is never
/// removed.
/// </summary>
public class DeleteBlockBtn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        if(CameraMove.inst.selectBlock && CameraMove.inst.selectBlock.parent)
        {
            Destroy(CameraMove.inst.selectBlock.gameObject);
        }
    }
}
