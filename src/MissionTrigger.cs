/*
 * Destroys this object when a collider tagged PlayerTrigger enters it, so the trigger fires only
 * once.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionTrigger : MonoBehaviour
{
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "PlayerTrigger")
		{		
			Destroy(gameObject);
		}
	}
}
