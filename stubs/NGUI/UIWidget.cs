// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel, UIRoot, UICamera); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: the target it follows, a relative point on the target (0..1) and a pixel offset.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	[System.NonSerialized] public AnchorPoint leftAnchor = new AnchorPoint();
	[System.NonSerialized] public AnchorPoint rightAnchor = new AnchorPoint();
	[System.NonSerialized] public AnchorPoint bottomAnchor = new AnchorPoint();
	[System.NonSerialized] public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	/// <summary>Anchors all four sides to go: left/bottom to its lower-left corner, right/top to its upper-right, offset by the given pixels.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.relative = 0f;
		bottomAnchor.relative = 0f;
		rightAnchor.relative = 1f;
		topAnchor.relative = 1f;
		leftAnchor.absolute = left;
		bottomAnchor.absolute = bottom;
		rightAnchor.absolute = right;
		topAnchor.absolute = top;
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;

	[SerializeField]
	protected int mWidth = 100;

	[SerializeField]
	protected int mHeight = 100;

	[SerializeField]
	protected int mDepth;

	[SerializeField]
	protected Material mMat;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	/// <summary>Rounds the position to whole pixels and resets the scale to 1, keeping its sign.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
	}
}

public class UILabel : UIWidget
{
	[SerializeField]
	private string mText = "";

	[SerializeField]
	private int mSpacingY;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField]
	private string mSpriteName = "";

	[SerializeField]
	private float mFillAmount = 1f;

	public UIAtlas atlas { get; set; }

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

/// <summary>A widget drawing a whole texture through its material.</summary>
public class UITexture : UIWidget
{
}

/// <summary>A sprite sheet the sprites name their sprites in.</summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>Holds widgets; its clip region is baseClipRegion (centre x, y and size z, w) moved by clipOffset.</summary>
public class UIPanel : UIRect
{
	public int depth;

	[SerializeField]
	private float mAlpha = 1f;

	[SerializeField]
	private int mSortingOrder;

	[SerializeField]
	private Vector2 mClipOffset;

	[SerializeField]
	private Vector4 mClipRange;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}

/// <summary>Marks the top of the UI hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
}

/// <summary>Marks the camera that delivers input; clicks reach objects as SendMessage("OnClick").</summary>
public class UICamera : MonoBehaviour
{
}
