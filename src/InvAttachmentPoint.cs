using UnityEngine;

/// <summary>
/// Attachment points allow rebinding of skin
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified game object to the attachment point,
	/// parenting it to this object's transform.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again returns the existing child without re-instantiating.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				// Any change of prefab, including to null, destroys the previous child.
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation);
				Transform c = mChild.transform;
				// Reset the local transform so the child sits exactly on the point, unrotated and
				// at unit local scale.
				c.parent = t;
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
