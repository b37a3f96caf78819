/*
 * Confirmation window after a boost purchase. It sets the boost caption by the current language,
 * and when opened with WindowContextData_Params it formats the profit label with the
 * PropViewModel's rate.
 */
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class IncomeBoostSuccView : PinWindowBase
{
	[SerializeField]
	private UILabel lable;

	[SerializeField]
	private UILabel boostLabel;

	private const string Boost_Format_Key = "IncomeBoostSuccView/windowAnima/Panel/ProfitText/ProfitLabel:180";

	private PropViewModel model;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		// Shows a Chinese caption for CN and the English "Boost" for every other language.
		boostLabel.text = (MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.CN) ? "增长" : "Boost";
		if (baseWindowContextData is WindowContextData_Params)
		{
			model = ((WindowContextData_Params)baseWindowContextData).param as PropViewModel;
			LocalizationUtil.ApplyLocalizationFormat(lable, Boost_Format_Key, model.rate);
		}
	}

	protected override void OnDestroyWindow()
	{
	}
}
