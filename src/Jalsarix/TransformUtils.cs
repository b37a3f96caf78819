using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// Helpers over a transform and everything under it.
	/// </summary>
	public static class TransformUtils
	{
		/// <summary>Every sprite on or under root, active or not, whose atlas is named atlasName draws from newAtlas instead.</summary>
		public static void RecursiveChangeUISpriteAtlas(Transform root, string atlasName, UIAtlas newAtlas)
		{
			foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>(true))
			{
				if (sprite.atlas != null && sprite.atlas.name == atlasName)
				{
					sprite.atlas = newAtlas;
				}
			}
		}
	}
}
