// Stand-in for NGUI's UIInput: a text field holding the text typed into it (the start's "type" command sets it).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	[SerializeField]
	private string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}
