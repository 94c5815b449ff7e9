/*
 * Polls each frame and, on Escape, replaces the current scene by loading Scene_nMenu2.
 */
using System;
using UnityEngine;

[Serializable]
public class Quit : MonoBehaviour
{
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Scene_nMenu2");
		}
	}
}
