/*
 * Tags a GameObject with a UI identifier, defaulting to Null, and a UI event.
 */
using UnityEngine;

public class UIIndentify : MonoBehaviour {

    public UIIndentifyEnumNGUI indentify = UIIndentifyEnumNGUI.Null;
    public UIEventEnumNGUI uiEvent;
}
