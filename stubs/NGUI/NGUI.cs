// Stand-in for the NGUI kit, not NGUI's code: the widgets and the click record that the game's
// scripts use, in the global namespace as NGUI has them.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISlicedSprite : MonoBehaviour
{
	public Color color;
}

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// What the last click hit; NGUI sets it, here the host does.
	/// </summary>
	public static RaycastHit lastHit;
}
