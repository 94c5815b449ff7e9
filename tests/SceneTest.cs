// Test helper: objects made in the stand-in scene are destroyed after each test, and what DT's
// listeners and the console receive is recorded.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	private readonly List<GameObject> made = new List<GameObject>();
	private readonly TextWriter consoleOut = Console.Out;
	protected readonly List<string> logs = new List<string>();
	protected readonly StringWriter console = new StringWriter();

	protected SceneTest()
	{
		DT.LogEvent += Record;
		Console.SetOut(console);
	}

	private void Record(string message, DT.MessageType type)
	{
		logs.Add(type + ": " + message);
	}

	protected GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		made.Add(go);
		return go;
	}

	protected void StartProgress()
	{
		PlayerPrefs.DeleteAll();
		UserData.LoadPrefs();
	}

	public void Dispose()
	{
		DT.LogEvent -= Record;
		Console.SetOut(consoleOut);
		made.ForEach(UnityEngine.Object.Destroy);
	}
}
