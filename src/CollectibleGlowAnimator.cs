using UnityEngine;

/**
 * Script for handling glowing animation for collectibles
 */
public class CollectibleGlowAnimator : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Scaling by deltaTime makes this 50 degrees per second around local z, whatever the frame
        // rate.
        transform.Rotate(Vector3.forward, 50f * Time.deltaTime);
	}
}
