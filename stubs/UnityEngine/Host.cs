// Part of the stand-in engine, and not Unity's API: what a host (the example or the tests) calls to
// play the engine's loop.
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// One frame: Start on the behaviours that haven't started, Update on the enabled ones of
		/// active objects, then their coroutines, with deltaTime seconds of frame time.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Input.down = Input.pressed;
			Input.pressed = new System.Collections.Generic.HashSet<KeyCode>();
			MonoBehaviour[] all = GameObject.scene.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in all.Where(b => b.isLive && !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in all.Where(b => b.isLive && b.started))
			{
				b.Send("Update");
			}
			foreach (MonoBehaviour b in all.Where(b => b.gameObject.activeInHierarchy))
			{
				b.RunCoroutines(deltaTime);
			}
			Input.down.Clear();
		}

		/// <summary>
		/// Holds the key down for the next frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			Input.pressed.Add(key);
		}
	}
}
