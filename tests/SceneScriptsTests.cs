using UnityEngine;
using Xunit;

public class SceneScriptsTests : SceneTest
{
	[Fact]
	public void CloneCopiesItsParentCameraAndStaysAtItsPlace()
	{
		Camera master = Make("Master").AddComponent<Camera>();
		GameObject child = Make("Clone", master.gameObject);
		Camera clone = child.AddComponent<Camera>();
		child.AddComponent<CameraClone>();
		master.orthographic = true;
		master.fieldOfView = 30f;
		master.nearClipPlane = 1f;
		master.farClipPlane = 50f;
		child.transform.localPosition = new Vector3(1f, 2f, 3f);
		child.transform.localRotation = new Quaternion(0f, 1f, 0f, 0f);
		// One frame copies the projection and clip settings to the clone and resets its local
		// position and rotation.
		Host.RunFrame(0.1f);
		Assert.Equal((true, 30f, 1f, 50f), (clone.orthographic, clone.fieldOfView, clone.nearClipPlane, clone.farClipPlane));
		Assert.Equal(Vector3.zero, child.transform.localPosition);
		Assert.Equal(Quaternion.identity, child.transform.localRotation);
	}

	[Fact]
	public void CloneWithoutAParentCameraWarns()
	{
		Make("Lonely").AddComponent<Camera>().gameObject.AddComponent<CameraClone>();
		Make("Child", Make("NoCamera")).AddComponent<Camera>().gameObject.AddComponent<CameraClone>();
		Host.RunFrame(0.1f);
		// The first object has no parent; the second has a parent without a Camera. Each case gets
		// its own warning.
		Assert.Equal(new[] { "Warning: Not found parent", "Warning: Not found masterCamera for 'Child'" }, logs);
	}

	[Fact]
	public void PickupIsDestroyedOnlyByThePlayersTrigger()
	{
		GameObject pickup = Make("Pickup");
		pickup.AddComponent<MissionTrigger>();
		GameObject other = Make("Rival");
		other.tag = "Enemy";
		GameObject player = Make("Player");
		player.tag = "PlayerTrigger";
		// The collider on the Enemy-tagged object leaves the pickup in place; the one on the
		// PlayerTrigger-tagged player removes it, so Find then gives null.
		pickup.SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
		Assert.Same(pickup, GameObject.Find("Pickup"));
		pickup.SendMessage("OnTriggerEnter", player.AddComponent<Collider>());
		Assert.Null(GameObject.Find("Pickup"));
	}

	[Fact]
	public void EscapeLoadsTheMenu()
	{
		Make("Quit").AddComponent<Quit>();
		// loadedLevelName is static and outlives other tests, so the first check compares it with
		// the value found here, not with an empty string.
		string before = Application.loadedLevelName;
		Host.RunFrame(0.1f);
		Assert.Equal(before, Application.loadedLevelName);
		Host.PressKey(KeyCode.Escape);
		Host.RunFrame(0.1f);
		Assert.Equal("Scene_nMenu2", Application.loadedLevelName);
	}
}
