using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// The saved data shared by every map, kept in PlayerPrefs.
	/// </summary>
	public class CommonDataManager : Singleton<CommonDataManager>
	{
		public string VersopnCode
		{
			get { return PlayerPrefs.GetString("VersopnCode", ""); }
			set { PlayerPrefs.SetString("VersopnCode", value); }
		}

		public bool CanApplyMapLevelForNewUser
		{
			get { return PlayerPrefs.GetInt("CanApplyMapLevelForNewUser", 0) == 1; }
			set { PlayerPrefs.SetInt("CanApplyMapLevelForNewUser", value ? 1 : 0); }
		}

		public bool CanApplyNumericalCategoryForNewUser
		{
			get { return PlayerPrefs.GetInt("CanApplyNumericalCategoryForNewUser", 0) == 1; }
			set { PlayerPrefs.SetInt("CanApplyNumericalCategoryForNewUser", value ? 1 : 0); }
		}
	}
}
