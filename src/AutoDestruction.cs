using UnityEngine;

/// <summary>
/// Destroys its object after time seconds from Start.
/// </summary>
public class AutoDestruction : MonoBehaviour
{

    public float time = 1;
    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, time);
    }

    // Update is called once per frame
    void Update()
    {
		
    }
}
