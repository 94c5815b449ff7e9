using System.Collections.Generic;
using UnityEngine;
using Xunit;
using State = ButtonBehaviour.ButtonState;

public class ButtonBehaviourTests : SceneTest
{
	private static readonly Color Normal = new Color(1f, 1f, 1f, 1f);
	private static readonly Color Selected = new Color(0f, 1f, 0f, 1f);
	private static readonly Color Frozen = new Color(0.5f, 0.5f, 0.5f, 1f);
	private static readonly Color FrozenSelected = new Color(0f, 0.5f, 0f, 1f);

	/// <summary>
	/// Builds a button whose children are picked by the flags; the state is left at the component's
	/// default, and leaving out a child is how the WRONG cases are made.
	/// </summary>
	private ButtonBehaviour MakeButton(string name, bool label = true, bool background = true, bool label2 = false)
	{
		GameObject go = Make(name);
		go.AddComponent<Collider>();
		if (label) Make("UILabel", go).AddComponent<UILabel>();
		if (label2) Make("UILabel2", go).AddComponent<UILabel>();
		if (background) Make("UISlicedSprite", go).AddComponent<UISlicedSprite>();
		ButtonBehaviour bb = go.AddComponent<ButtonBehaviour>();
		bb.normalStateBGColor = Normal;
		bb.selectedStateBGColor = Selected;
		bb.frozenStateBGColor = Frozen;
		bb.frozenSelectedStateBGColor = FrozenSelected;
		return bb;
	}

	/// <summary>
	/// Reads the colour of the UISlicedSprite child; on a button made without a background, Find
	/// gives null and this throws, so it is used only on buttons that have one.
	/// </summary>
	private static Color Background(ButtonBehaviour bb)
	{
		return bb.transform.Find("UISlicedSprite").GetComponent<UISlicedSprite>().color;
	}

	private static bool ColliderOn(ButtonBehaviour bb)
	{
		return bb.GetComponent<Collider>().enabled;
	}

	/// <summary>
	/// Sets the state and runs one frame of 0.1 s; the tests read the state's effects only after
	/// that frame.
	/// </summary>
	private static void Show(ButtonBehaviour bb, State state)
	{
		bb.state = state;
		Host.RunFrame(0.1f);
	}

	[Fact]
	public void StatesPaintTheBackgroundAndSetTheCollider()
	{
		ButtonBehaviour bb = MakeButton("StateButton");
		Show(bb, State.NORMAL);
		Assert.Equal(Normal, Background(bb));
		Assert.True(ColliderOn(bb));
		Show(bb, State.FROZEN);
		Assert.Equal(Frozen, Background(bb));
		Assert.False(ColliderOn(bb));
		Show(bb, State.SELECTED);
		Assert.Equal(Selected, Background(bb));
		Assert.True(ColliderOn(bb));
		// FROZEN_SELECTED keeps the collider on here because allowSelectFrozen is set; without it,
		// the next test expects an error and the collider off.
		bb.allowSelectFrozen = true;
		Show(bb, State.FROZEN_SELECTED);
		Assert.Equal(FrozenSelected, Background(bb));
		Assert.True(ColliderOn(bb));
		Assert.Empty(logs);
	}

	[Fact]
	public void FrozenSelectedWithoutAllowSelectFrozenLogsAnError()
	{
		ButtonBehaviour bb = MakeButton("FrozenButton");
		Show(bb, State.FROZEN_SELECTED);
		Assert.Equal(FrozenSelected, Background(bb));
		Assert.False(ColliderOn(bb));
		Assert.Contains(logs, l => l.StartsWith("Error: Button FrozenButton: unacceptable state 'FROZEN_SELECTED'"));
	}

	[Fact]
	public void OffSwitchesChildrenAndColliderOffAndLeavingItSwitchesThemBack()
	{
		ButtonBehaviour bb = MakeButton("OffButton");
		Show(bb, State.OFF);
		Assert.False(bb.transform.Find("UILabel").gameObject.active);
		Assert.False(bb.transform.Find("UISlicedSprite").gameObject.active);
		Assert.False(ColliderOn(bb));
		Assert.True(bb.gameObject.active);
		Show(bb, State.SELECTED);
		Assert.True(bb.transform.Find("UILabel").gameObject.active);
		Assert.True(bb.transform.Find("UISlicedSprite").gameObject.active);
		Assert.True(ColliderOn(bb));
		Show(bb, State.OFF);
		bb.gameObject.active = false;
		bb.state = State.NORMAL;
		bb.gameObject.active = true;
		Host.RunFrame(0.1f);
		Assert.True(bb.transform.Find("UILabel").gameObject.active);
		Assert.True(ColliderOn(bb));
	}

	[Fact]
	public void ButtonWithoutLabelOrBackgroundIsWrongForGood()
	{
		ButtonBehaviour noLabel = MakeButton("NoLabel", label: false);
		ButtonBehaviour noBackground = MakeButton("NoBackground", background: false);
		Host.RunFrame(0.1f);
		Host.RunFrame(0.1f);
		Assert.Equal(State.WRONG, noLabel.state);
		Assert.False(ColliderOn(noLabel));
		Assert.Equal(State.WRONG, noBackground.state);
		Assert.False(ColliderOn(noBackground));
		Assert.Contains("Warning: Button 'NoLabel' marked as WRONG!", logs);
	}

	[Fact]
	public void TextsReadAndWriteTheLabelsAndTheMainLabelCentres()
	{
		ButtonBehaviour bb = MakeButton("TextButton", label2: true);
		bb.text = "Play";
		bb.text2 = "$100";
		// There is no third label, so the value given to text3 is dropped and text3 reads back
		// empty.
		bb.text3 = "ignored";
		Assert.Equal("Play", bb.transform.Find("UILabel").GetComponent<UILabel>().text);
		Assert.Equal("$100", bb.text2);
		Assert.Equal(string.Empty, bb.text3);
		Transform label = bb.transform.Find("UILabel");
		label.localPosition = new Vector3(5f, 5f, 5f);
		bb.ToCenterMainLabel();
		Assert.Equal(Vector3.zero, label.localPosition);
		// Centring puts the main label at the button's origin and sets its scale to 32 by 32, with
		// a z scale of 0.
		Assert.Equal(new Vector3(32f, 32f, 0f), label.localScale);
	}

	[Fact]
	public void NumberedButtonsAreFoundUnderZeroBasedKeys()
	{
		ButtonBehaviour[] made = { MakeButton("Num01"), MakeButton("Num02"), MakeButton("Num03") };
		// A key is the number in the name minus the first index: Num01 with first index 1 is key
		// 0, and Num03 is key 2.
		SortedList<int, ButtonBehaviour> found = ButtonBehaviour.FindBBObjectsByNameAndIndex("Num", 1, 3);
		Assert.Equal(new[] { 0, 1, 2 }, found.Keys);
		Assert.Equal(made, found.Values);
		Assert.Empty(logs);
	}

	[Fact]
	public void AMissingOrNoNumberedButtonIsLogged()
	{
		MakeButton("Gap01");
		MakeButton("Gap03");
		Assert.Equal(new[] { 0, 2 }, ButtonBehaviour.FindBBObjectsByNameAndIndex("Gap", 1, 3).Keys);
		Assert.Contains(logs, l => l.StartsWith("Error: Not found object 'Gap02'"));
		Assert.Contains("Error: Wrong total count of ButtonBehaviour objects 'Gap': 2. Must be 3", logs);
		logs.Clear();
		// A prefix that matches no button gives an empty list, not null.
		Assert.Empty(ButtonBehaviour.FindBBObjectsByNameAndIndex("None", 1, 2));
		Assert.Contains("Error: Nothing was found with search string 'None'", logs);
	}

	[Fact]
	public void ClickedButtonGivesItsKey()
	{
		MakeButton("Click01");
		ButtonBehaviour second = MakeButton("Click02");
		UICamera.lastHit.transform = second.transform;
		Assert.Equal(1, ButtonBehaviour.GetClickedButtonIndex(ButtonBehaviour.FindBBObjectsByNameAndIndex("Click", 1, 2), "Click"));
	}

	[Fact]
	public void ClickFailuresGiveZeroAndLogAnError()
	{
		// A hand-made list whose key 1 holds the button Listed; each call below hits a different
		// failure and must return 0.
		SortedList<int, ButtonBehaviour> list = new SortedList<int, ButtonBehaviour> { { 1, MakeButton("Listed") } };
		Assert.Equal(0, ButtonBehaviour.GetClickedButtonIndex(null, "Missing"));
		UICamera.lastHit.transform = null;
		Assert.Equal(0, ButtonBehaviour.GetClickedButtonIndex(list, "NoHit"));
		// Outside is a ButtonBehaviour but is not in the list, so it is reported by name; Plain
		// below has no ButtonBehaviour at all, and that is logged as a null report.
		UICamera.lastHit.transform = MakeButton("Outside").transform;
		Assert.Equal(0, ButtonBehaviour.GetClickedButtonIndex(list, "Menu"));
		UICamera.lastHit.transform = Make("Plain").transform;
		Assert.Equal(0, ButtonBehaviour.GetClickedButtonIndex(list, "Menu"));
		Assert.Equal(new[]
		{
			"Error: Buttons list 'Missing' is null",
			"Error: UICamera.lastHit.transform not found for buttons list 'NoHit'",
			"Error: Button 'Outside' not found in list 'Menu'",
			"Error: '(static)' <ButtonBehaviour>: <ButtonBehaviour> 'clickedBB' is null!",
		}, logs);
	}
}
