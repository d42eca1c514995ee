/*
 * A block type that, one second after SecAwake, locks angular Z motion between itself and a
 * neighbour one unit in front or behind. The lock is set on the joints in both directions.
 */
using UnityEngine;

public class ValBlock : BlockObject
{
    Rigidbody targetF;
    Rigidbody targetB;

    protected override void SecAwake()
    {
        Invoke("Work", 1f);
    }
    
    void Work()
    {
        int count = 0;
        foreach (ConfigurableJoint cj in GetComponents<ConfigurableJoint>())
        {
            // A joint that is already locked, or that connects to another ValBlock, counts as an
            // existing link. If there is any such link, Work changes nothing.
            if(cj.angularZMotion == ConfigurableJointMotion.Locked || cj.connectedBody.GetComponent<ValBlock>())
            {
                count++;
            }
        }

        if(count == 0)
        {
            foreach (BlockObject bo in joints)
            {
                // The neighbour's position is taken in this block's space and rounded. For
                // example, a local z of 0.98 rounds to 1 and matches, while x=1, z=0 is skipped.
                if (Mathf.Abs(Mathf.RoundToInt(transform.InverseTransformPoint(bo.transform.position).z)) == 1)
                {
                    targetF = bo.GetComponent<Rigidbody>();

                    foreach (ConfigurableJoint cj in GetComponents<ConfigurableJoint>())
                    {
                        if (cj.connectedBody.GetInstanceID() == targetF.GetInstanceID())
                        {
                            cj.angularZMotion = ConfigurableJointMotion.Locked;
                            foreach (ConfigurableJoint cj1 in targetF.GetComponents<ConfigurableJoint>())
                            {
                                // This looks for the neighbour's joint that points back at this
                                // block, so the lock holds from both sides.
                                if (cj1.connectedBody.GetInstanceID() == GetComponent<Rigidbody>().GetInstanceID())
                                {
                                    cj1.angularZMotion = ConfigurableJointMotion.Locked;
                                }
                            }
                        }
                    }


                }
            }
        }
    }
}
