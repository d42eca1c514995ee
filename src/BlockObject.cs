using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every block of a car. On Start it joins itself to each block of the same car one unit
/// away, with the angular Z motion left free.
/// </summary>
public class BlockObject : MonoBehaviour
{
    public List<BlockObject> joints = new List<BlockObject>();

    void Awake()
    {
        SecAwake();
    }

    protected virtual void SecAwake()
    {
    }

    void Start()
    {
        foreach (BlockObject block in GetComponentInParent<DriverBlock>().GetComponentsInChildren<BlockObject>())
        {
            if (block == this || Mathf.Abs(Vector3.Distance(block.transform.position, transform.position) - 1) > 0.1f)
            {
                continue;
            }

            ConfigurableJoint joint = gameObject.AddComponent<ConfigurableJoint>();
            joint.connectedBody = block.GetComponent<Rigidbody>();
            joint.xMotion = ConfigurableJointMotion.Locked;
            joint.yMotion = ConfigurableJointMotion.Locked;
            joint.zMotion = ConfigurableJointMotion.Locked;
            joint.angularXMotion = ConfigurableJointMotion.Locked;
            joint.angularYMotion = ConfigurableJointMotion.Locked;
            joint.angularZMotion = ConfigurableJointMotion.Free;
            joints.Add(block);
        }
    }
}
