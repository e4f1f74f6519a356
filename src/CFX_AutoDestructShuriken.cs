/*
 * Polls the particle system every half second and, once it and all its child systems have
 * finished, deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Auto destruct for shuriken
/// </summary>

[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true) 
			{
				yield return new WaitForSeconds(0.5f);
				ParticleSystem ps = GetComponent<ParticleSystem>();
				
				if(!ps.IsAlive(true))
				{
					if(OnlyDeactivate)
					{
						gameObject.SetActive(false);
					}
					else
						GameObject.Destroy(gameObject);
					// Ends the coroutine so polling stops.
					break;
				}
			}
	}
}
