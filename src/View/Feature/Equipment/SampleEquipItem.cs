using UnityEngine;

namespace View.Feature.Equipment
{
	/// <summary>
	/// A suit as a reward shows it: its icon, its scene tag and its rarity stars.
	/// </summary>
	public class SampleEquipItem : MonoBehaviour
	{
		[SerializeField]
		private UISprite _Icon;

		[SerializeField]
		private UISprite _SceneTagSprite;

		[SerializeField]
		private UILabel _SceneTagLabel;

		[SerializeField]
		private GameObject[] _Stars;

		public void SetSuitViewModel(SuitViewModel model)
		{
			_Icon.spriteName = model.sprite_icon;
			_SceneTagSprite.spriteName = model.sprite_category;
			_SceneTagLabel.text = model.label_category;
			// Star i shows while the rarity is above i: rarity 2 shows the first two.
			for (int i = 0; i < _Stars.Length; i++)
			{
				_Stars[i].SetActive(model.rarity > i);
			}
		}
	}
}
