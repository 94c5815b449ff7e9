// The example host: builds one scene of the game's scripts on the stand-in engine, runs its frames
// and prints what the scripts did.
using System;
using System.Collections.Generic;
using UnityEngine;

class Program
{
	/// <summary>
	/// Makes a named object under parent, or at the root when parent is null. Setting the parent
	/// also adds the child to the parent's children, which is what lets Transform.Find reach it
	/// later.
	/// </summary>
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Builds a button with a collider and children named exactly UILabel and UISlicedSprite, then
	/// sets the background colours for the normal, selected, frozen and frozen-selected states, the
	/// starting state and the label text.
	/// </summary>
	static ButtonBehaviour MakeButton(string name, ButtonBehaviour.ButtonState state)
	{
		GameObject go = Make(name);
		go.AddComponent<Collider>();
		Make("UILabel", go.transform).AddComponent<UILabel>();
		Make("UISlicedSprite", go.transform).AddComponent<UISlicedSprite>();
		ButtonBehaviour bb = go.AddComponent<ButtonBehaviour>();
		bb.normalStateBGColor = new Color(1f, 1f, 1f, 1f);
		bb.selectedStateBGColor = new Color(0f, 1f, 0f, 1f);
		bb.frozenStateBGColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		bb.frozenSelectedStateBGColor = new Color(0f, 0.5f, 0f, 1f);
		bb.state = state;
		bb.text = name;
		return bb;
	}

	static void Main()
	{
		GameObject progress = Make("UserData");
		progress.AddComponent<UserData>();
		Console.WriteLine("Progress loaded: money {0}, stars {1}, city {2}, race {3}",
			UserData.playerMoney, UserData.playerStars, UserData.selectedCityIndex, UserData.selectedRaceIndex);

		MakeButton("Btn01", ButtonBehaviour.ButtonState.SELECTED);
		ButtonBehaviour btn2 = MakeButton("Btn02", ButtonBehaviour.ButtonState.FROZEN);
		MakeButton("Btn03", ButtonBehaviour.ButtonState.OFF);

		GameObject mainCamera = Make("Main Camera");
		Camera camera = mainCamera.AddComponent<Camera>();
		GameObject cloneCamera = Make("Clone Camera", mainCamera.transform);
		cloneCamera.AddComponent<Camera>();
		cloneCamera.AddComponent<CameraClone>();

		GameObject pickup = Make("Pickup");
		pickup.AddComponent<MissionTrigger>();
		pickup.AddComponent<Collider>();
		GameObject player = Make("Player");
		player.tag = "PlayerTrigger";
		Collider playerTrigger = player.AddComponent<Collider>();

		Make("Quit").AddComponent<Quit>();

		// The first frame starts every behaviour and runs its Update, which applies each button's
		// state: for example, Btn03 is OFF, so its collider goes off and its label is switched
		// off.
		Host.RunFrame(0.5f);
		// This changes between the two frames, so the clone's field of view printed below is 45
		// only if the second frame copied it; it starts at 60.
		camera.fieldOfView = 45f;
		// Stands for a click on Btn02, which GetClickedButtonIndex below turns into key 1.
		UICamera.lastHit.transform = btn2.transform;
		// The player's collider carries the PlayerTrigger tag, so the pickup removes itself and
		// the Find below gives null.
		pickup.SendMessage("OnTriggerEnter", playerTrigger);
		Host.RunFrame(0.5f);

		// Btn01 to Btn03 come back under keys 0 to 2.
		SortedList<int, ButtonBehaviour> buttons = ButtonBehaviour.FindBBObjectsByNameAndIndex("Btn", 1, 3);
		foreach (ButtonBehaviour bb in buttons.Values)
		{
			Console.WriteLine("{0}: {1}, background {2}, collider {3}, label active {4}",
				bb.name, bb.state, bb.transform.Find("UISlicedSprite").GetComponent<UISlicedSprite>().color,
				bb.GetComponent<Collider>().enabled, bb.transform.Find("UILabel").gameObject.active);
		}
		Console.WriteLine("Clicked button index: {0}", ButtonBehaviour.GetClickedButtonIndex(buttons, "Btn"));
		Console.WriteLine("Clone camera field of view: {0}", cloneCamera.GetComponent<Camera>().fieldOfView);
		Console.WriteLine("Pickup still in the scene: {0}", GameObject.Find("Pickup") != null);

		Console.WriteLine("Race won with 3 stars, best now {0}", UserData.AddStars(3));
		if (UserData.MayToNextLevel())
		{
			UserData.MoveToNextLevel();
		}
		Console.WriteLine("Progress: money {0}, stars {1}, city {2}, race {3}",
			UserData.playerMoney, UserData.playerStars, UserData.selectedCityIndex, UserData.selectedRaceIndex);

		// The key is held for the next frame only: RunFrame moves it to the keys that GetKeyDown
		// sees and clears them at the end of the frame, so Quit loads its menu level during this
		// frame.
		Host.PressKey(KeyCode.Escape);
		Host.RunFrame(0.5f);
		Console.WriteLine("Level loaded: {0}", Application.loadedLevelName);

		// Quitting ends the scene: UserData's OnDisable saves the progress.
		UnityEngine.Object.Destroy(progress);
	}
}
