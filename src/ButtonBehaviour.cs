/*
 * Drives an NGUI button whose colour, collider and child visibility follow the public state field.
 * Awake looks up the label and background children, and each Update calls RefreshOutward, which
 * reapplies the look only when state differs from lastState or the refresh is forced. Callers
 * change the button by assigning state or text. If a required child is missing, the button is
 * marked WRONG, a state that RefreshOutward skips. Two static helpers gather numbered buttons into
 * a sorted list and map the last hit button back to its key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ButtonBehaviour : MonoBehaviour 
{
	private const string SUBOBJECT_NAME_LABEL = "UILabel";
	private const string SUBOBJECT_NAME_LABEL2 = "UILabel2";
	private const string SUBOBJECT_NAME_LABEL3 = "UILabel3";
	private const string SUBOBJECT_NAME_BG = "UISlicedSprite";
	
	public enum ButtonState
	{
		UNDEFINED = 0,
		NORMAL = 1, 			// Permissive, not frozen
		SELECTED = 2,			// Selected, permissive, not frozen
		FROZEN = 3,				// Forbidden
		FROZEN_SELECTED = 4,	// Selected, forbidden
		OFF = 5,				// Turned off, collider disabled
		WRONG = 6				// BAD
	}

	/// <summary>
	/// Applied by the next Update. Assigning UNDEFINED makes that refresh log an error and switch
	/// to WRONG.
	/// </summary>
	public ButtonState state = ButtonState.NORMAL;

	public bool allowSelectFrozen = false;

	public Color normalStateBGColor;
	public Color frozenStateBGColor;
	public Color selectedStateBGColor;
	public Color frozenSelectedStateBGColor;

	/// <summary>
	/// The state last applied. UNDEFINED means nothing has been applied yet, so the next refresh
	/// runs in full and reactivates the children.
	/// </summary>
	private ButtonState lastState = ButtonState.UNDEFINED;

	private UILabel    btnLabel;
	private UILabel    btnLabel2;
	private UILabel    btnLabel3;
	private UISlicedSprite   btnBackground;	// Sprite script

	/// <summary>
	/// On a label that was not found, setting the text does nothing and reading it returns an empty
	/// string.
	/// </summary>
	public string text
	{
		set {SetLabelText(btnLabel, value);  }
		get {return GetLabelText (btnLabel); }
	}

	public string text2
	{
		set {SetLabelText(btnLabel2, value);  }
		get {return GetLabelText (btnLabel2); }
	}

	public string text3
	{
		set {SetLabelText(btnLabel3, value);  }
		get {return GetLabelText (btnLabel3); }
	}

	/// <summary>
	/// MarkAsWrong sets state to WRONG, so the forced refresh below returns at once and the button
	/// keeps the frozen colour with its collider off.
	/// </summary>
	void Awake() 
	{
		if (!IntegrityCheck())
		{
			// something wrong
			MarkAsWrong();
		}
		lastState = ButtonState.UNDEFINED;
		RefreshOutward(true);
	}

	void OnEnable()
	{
		// Unity calls this after Awake and on each reactivation. Clearing lastState makes the next
		// Update reapply the state and reactivate the children.
		lastState = ButtonState.UNDEFINED;
	}

	void Update()
	{
		RefreshOutward();
	}

	public void RefreshOutward(bool forced)
	{
		// Skips WRONG, and skips an unchanged state unless forced. UNDEFINED never counts as
		// unchanged, so it always reaches the switch.
		if (state == ButtonState.WRONG || (lastState == state && state != ButtonState.UNDEFINED && !forced) )
		{
			return;
		}

		if (state == ButtonState.OFF)
		{
			// OFF returns before the switch, so the background colour is left as it was.
			SetChildrenAndColliderActivity(false);
			lastState = state;
			return;
		}

		// Reactivates the children on a forced refresh, when leaving OFF, or on the first refresh
		// after OnEnable, which no longer knows whether they were turned off.
		if ((forced && state != ButtonState.OFF) || (!forced && (lastState == ButtonState.OFF || lastState == ButtonState.UNDEFINED)))
		{
			SetChildrenAndColliderActivity(true);
		}

		switch (state)
		{
			case ButtonState.UNDEFINED:
				DT.LogError(string.Format("Button {0}: State '{1}' must not be assigned manually!", transform.name, state.ToString()));
				MarkAsWrong ();
				break;
			case ButtonState.SELECTED:
				btnBackground.color = selectedStateBGColor;
				SetColliderActivity(true);
				break;
			case ButtonState.FROZEN:
				btnBackground.color = frozenStateBGColor;
				if (! allowSelectFrozen)
				{
					SetColliderActivity(false);
				}
				break;
			case ButtonState.NORMAL:
				btnBackground.color = normalStateBGColor;
				SetColliderActivity(true);
				break;
			case ButtonState.FROZEN_SELECTED:
				btnBackground.color = frozenSelectedStateBGColor;
				// The colour is applied either way. Without allowSelectFrozen the collider is
				// disabled and an error is logged.
				SetColliderActivity(allowSelectFrozen);
				if (! allowSelectFrozen)
				{
					DT.LogError(string.Format("Button {0}: unacceptable state '{1}' while AllowSelectFrozen isn't set!", transform.name, state.ToString()));
				}
				break;
			default:
				DT.LogError(string.Format("Button {0}: Unhandled state: '{1}'", transform.name, state.ToString()));
				break;
		}
		// Set after the switch, so a refresh that marked the button WRONG stores WRONG.
		lastState = state;
	}
	
	public void RefreshOutward()
	{
		RefreshOutward(false);
	}

	public void ToCenterMainLabel()
	{
		btnLabel.transform.localPosition = Vector3.zero;
		btnLabel.transform.localScale = new Vector3(32f, 32f, 0f);
	}

	/// <summary>
	/// Finds all the ButtonBehaviour scripts with searching string and number postfixing the main string (00..99);
	/// </summary>
	/// <returns>List of founded scripts with index for each</returns>
	public static SortedList<int, ButtonBehaviour> FindBBObjectsByNameAndIndex(string searchString, int minNum, int maxNum)
	{
		// Keys are i - 1. With minNum 1 and maxNum 3, objects named searchString01 to
		// searchString03 get keys 0, 1 and 2. Each i yields a distinct key, so Add never meets a
		// duplicate.
		SortedList<int, ButtonBehaviour> retList = new SortedList<int, ButtonBehaviour>();
		
		for (int i = minNum; i <= maxNum; i++)
		{
			ButtonBehaviour bB = DT.FindComponent<ButtonBehaviour>(searchString + i.ToString("D2"), false);
			if (bB != null)
			{
				retList.Add(i-1, bB);
			}
		}
		if (retList.Count == 0)
		{
			DT.LogError(string.Format("Nothing was found with search string '{0}'", searchString));
		}
		
		// A shortfall only logs. The partial list is still returned, so its keys may have gaps.
		int definedCount = maxNum + 1 - minNum;
		if (retList.Count != definedCount)
		{
			DT.LogError(string.Format("Wrong total count of ButtonBehaviour objects '{2}': {0}. Must be {1}", retList.Count, definedCount, searchString));
		}
		
		return retList;
	}

	/// <summary>
	/// Returns the index of clicked button in the ordered dictionary
	/// </summary>
	/// <param name="buttonsList">Ordered dictionary (Index, script) made by the function ButtonBehaviour.FindBBObjectsByNameAndIndex</param>
	/// <param name="listName">Name of the list used in log messages</param>
	/// <returns>The button index</returns>
	public static int GetClickedButtonIndex(SortedList<int, ButtonBehaviour> buttonsList, string listName)
	{
		int ret = 0;
		if (buttonsList == null)
		{
			DT.LogError(string.Format("Buttons list '{0}' is null", listName));
			return ret;
		}

		Transform t = UICamera.lastHit.transform;
		if (t == null)
		{
			DT.LogError(string.Format("UICamera.lastHit.transform not found for buttons list '{0}'", listName));
			return ret;
		}
		
		ButtonBehaviour clickedBB = t.GetComponent<ButtonBehaviour>();

		if (DT.ObjectIsNull("ButtonBehaviour", clickedBB, "ButtonBehaviour", "clickedBB", null))
		{
			return ret;
		}
		
		// Failures log and return 0. IndexOfValue gives the button's position, and Keys at that
		// position is its key, for example 2 for searchString03 when numbering starts at 1.
		if (buttonsList.ContainsValue(clickedBB))
		{
			return buttonsList.Keys[buttonsList.IndexOfValue(clickedBB)];
		}
		else
		{
			DT.LogError(string.Format("Button '{0}' not found in list '{1}'", clickedBB.name, listName));
		}
		return ret;
	}
	
	// ================================= PRIVATE ===========================

	private bool IntegrityCheck()
	{
		// Only the main label and the background fail the check. The second and third labels may
		// stay null.
		bool ret = true;

		btnLabel = DT.FindComponentInObject<UILabel>(transform, SUBOBJECT_NAME_LABEL, false);
		if (btnLabel == null)
		{
			// Button main label is required, 1..n auxiliary
			ret = false;
		}

		btnLabel2 = DT.FindComponentInObject<UILabel>(transform, SUBOBJECT_NAME_LABEL2, true);
		btnLabel3 = DT.FindComponentInObject<UILabel>(transform, SUBOBJECT_NAME_LABEL3, true);

		btnBackground = DT.FindComponentInObject<UISlicedSprite>(transform, SUBOBJECT_NAME_BG, false);
		if (btnBackground == null)
		{
			ret = false;
		}

		return ret;
	}

	private void SetLabelText(UILabel label, string newText)
	{
		// Assigns only on change, so setting the same text every frame leaves the label untouched.
		if ( (label != null) && (label.text != newText))
		{
			label.text = newText;
		}
	}
	
	private string GetLabelText(UILabel label)
	{
		return (label != null) ? label.text : string.Empty;
	}

	private void MarkAsWrong()
	{
		state = ButtonState.WRONG;
		// Null-checked because this runs when IntegrityCheck found no background.
		if (btnBackground != null)
		{
			btnBackground.color = frozenStateBGColor;
		}
		SetColliderActivity(false);
		DT.LogWarning(string.Format("Button '{0}' marked as WRONG!", transform.name));
	}

	private void SetChildrenAndColliderActivity(bool flag)
	{
		// With true, GetComponentsInChildren includes inactive objects and this transform itself.
		// Skipping this transform keeps the button active, so Update keeps running and the button
		// can later leave OFF.
		foreach(Transform child in GetComponentsInChildren<Transform>(true))
		{
			if (child != transform )
				child.gameObject.active = flag;
		}
		
		SetColliderActivity(flag);
	}

	private void SetColliderActivity(bool flag)
	{
		Collider localCollider = GetComponent<Collider>();
		if (localCollider != null) 
		{
			localCollider.enabled = flag;
		}
	}
}
