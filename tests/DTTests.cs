using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DTTests : SceneTest
{
	[Fact]
	public void LogReachesTheConsoleAndListenersWithItsType()
	{
		GameObject child = Make("Child", Make("Root"));
		DT.Log("plain");
		DT.LogWarning("speed {0} of {1}", 5, 10);
		DT.LogError(child, "broken");
		// The listener line carries the type name, while the console shows a plain log bare and
		// puts a prefix only on warnings and errors; a context object adds its path from the root.
		Assert.Equal(new[] { "Log: plain", "Warning: speed 5 of 10", "Error: broken\n@ 'Root/Child'" }, logs);
		Assert.Equal("plain\nWarning: speed 5 of 10\nError: broken\n@ 'Root/Child'\n", console.ToString().Replace("\r", ""));
	}

	[Fact]
	public void Log2OverloadsLogNothing()
	{
		GameObject context = Make("Context");
		DT.Log2(context, 7);
		DT.Log2Warning(7);
		DT.Log2Warning(context, "quiet {0}", 1);
		DT.Log2Error("quiet {0}", 1);
		Assert.Empty(logs);
		Assert.Equal(string.Empty, console.ToString());
	}

	[Fact]
	public void BadFormatAndTooManyArgumentsAreReportedNotThrown()
	{
		DT.Log("value {1}", 7);
		// The format needs a second argument, so the expected result is a fallback text that names
		// the format and each argument, and the format error goes to the console instead of being
		// thrown.
		Assert.Equal(new[] { "Log: (wrong formatted message): 'value {1}' & arg[0]='7'" }, logs);
		Assert.Contains("Error: Index (zero based) must be greater than or equal to zero", console.ToString());
		logs.Clear();
		// Eleven arguments are expected to reach no listener, only an error on the console.
		DT.Log("{0}", 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11);
		Assert.Empty(logs);
		Assert.Contains("Error: Unsupported number of params: 11", console.ToString());
	}

	[Fact]
	public void VardDumpsEachValueWithItsTypeAndItems()
	{
		Assert.Equal("[System.Int32] speed='5'\n", DT.Vard("speed", 5));
		Assert.Equal("[System.Collections.Generic.List`1[System.Int32]] xs='System.Collections.Generic.List`1[System.Int32]' Count=2 \n"
			+ "  [System.Int32] ='1'\n  [System.Int32] ='2'\n", DT.Vard("xs", new List<int> { 1, 2 }));
		Assert.Equal("[System.String[]] names='System.String[]'  Length=1\n  [System.String] ='a'\n", DT.Vard("names", new[] { "a" }));
		GameObject player = Make("Player");
		player.tag = "Player";
		Assert.StartsWith("*Player* go='", DT.Vard("go", player));
		DT.Vd("nothing", null);
		Assert.Equal(new[] { "Log: nothing (null)\n" }, logs);
		float speed = 1f;
		// The expected name comes from the variable the lambda captures, not from its value.
		Assert.Equal("speed", DT.GetVariableName(() => speed));
	}

	[Fact]
	public void FindComponentFindsByNameOrPath()
	{
		GameObject car = Make("Car");
		Collider wheel = Make("Wheel", Make("Body", car)).AddComponent<Collider>();
		Assert.Same(wheel, DT.FindComponent<Collider>("Car/Body/Wheel"));
		Assert.Same(wheel, DT.FindComponentInObject<Collider>(car.transform, "Body/Wheel"));
		Assert.Empty(logs);
	}

	[Fact]
	public void MissingLookupsGiveNullAndLogUnlessSilent()
	{
		GameObject car = Make("Truck");
		Assert.Null(DT.FindComponent<Collider>("Truck/Nothing", true));
		Assert.Null(DT.FindComponentInObject<Collider>(car.transform, "Nothing", true));
		Assert.Empty(logs);
		Assert.Null(DT.FindComponent<Collider>("Truck"));
		Assert.Null(DT.FindComponent<Collider>("Truck/Nothing"));
		Assert.Null(DT.FindComponentInObject<Collider>(car.transform, "Nothing"));
		// This call passes true and is still expected to log: a null parent is reported either
		// way.
		Assert.Null(DT.FindComponentInObject<Collider>(null, "Nothing", true));
		Assert.Equal(new[]
		{
			"Error: Not found component <UnityEngine.Collider> in object 'Truck'",
			"Error: Not found object 'Truck/Nothing' (parent for component <UnityEngine.Collider>)",
			"Error: Not found object (parent for component <UnityEngine.Collider>) 'Truck/Nothing'",
			"Error: Parent object is null (finding <UnityEngine.Collider> component by path/name 'Nothing')",
		}, logs);
	}

	[Fact]
	public void NullCheckLogsWhoFoundWhatAndSwitchesTheComponentOff()
	{
		GameObject garage = Make("Garage");
		CameraClone checker = garage.AddComponent<CameraClone>();
		Quit quit = Make("Exit", garage).AddComponent<Quit>();
		// A non-null value gives false; a null one gives true, logs which component found which
		// field null, and leaves the component passed last (quit here) disabled.
		Assert.False(DT.ObjectIsNull(checker, garage, "GameObject", "garage", quit));
		Assert.True(DT.ObjectIsNull(checker, null, "Rigidbody", "body", quit));
		Assert.True(DT.ObjectsIsNull("Static", null, "Collider[]", "walls"));
		Assert.False(quit.enabled);
		Assert.Equal(new[]
		{
			"Error: 'Garage' <CameraClone>: <Rigidbody> 'body' is null!\nComponent <Quit> on 'Exit' has been automatically switched off due this\n@ 'Garage'",
			"Error: '(static)' <Static>: <Collider[]> 'walls' is null!",
		}, logs);
	}

	[Fact]
	public void GizmoRectDrawsFourLinesAroundTheRectangle()
	{
		// Corners run from (x, y) to (x + width, y) to (x + width, y + height) to (x, y + height)
		// and back: here x goes from 1 to 4 and y from 2 to 6.
		DT.ShowGizmoRect(new Rect(1f, 2f, 3f, 4f));
		Assert.Equal("Gizmos.DrawLine (1.0, 2.0, 0.0) - (4.0, 2.0, 0.0)\n"
			+ "Gizmos.DrawLine (4.0, 2.0, 0.0) - (4.0, 6.0, 0.0)\n"
			+ "Gizmos.DrawLine (4.0, 6.0, 0.0) - (1.0, 6.0, 0.0)\n"
			+ "Gizmos.DrawLine (1.0, 6.0, 0.0) - (1.0, 2.0, 0.0)\n", console.ToString().Replace("\r", ""));
	}
}
