// Stand-in for NGUI's widgets: UIRect, UIWidget, UILabel (text, colour) and UISprite (sprite name, fill);
// nothing is drawn, the values are kept for the screen listing and the game's reads.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public Color color = Color.white;

	public int width { get; set; } = 100;

	public int height { get; set; } = 100;

	public int depth { get; set; }
}

public class UILabel : UIWidget
{
	[SerializeField]
	private string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField]
	private string mSpriteName = "";

	[SerializeField]
	private float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
