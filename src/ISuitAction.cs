using System.Collections.Generic;

/// <summary>
/// Actions that change owned and equipped suits: adding single suits or whole series, equipping and
/// unequipping by position or model, refreshing view models, and resets.
/// </summary>
public interface ISuitAction
{
	void TraceLegacySuit();

	/// <summary>
	/// eventId defaults to 0 and number to 1, so a call with only uniqueId adds one suit.
	/// </summary>
	SuitModel AddSuitModel(int uniqueId, int eventId = 0, int number = 1);

	List<SuitModel> AddSuitSeries(int seriesId, int number = 1);

	void EquipModel(int position, SuitModel model);

	void UnEquip(int position);

	void UnEquip(SuitModel model);

	void RefreshViewModelOnEquipChange(SuitModel model, ref SuitViewModel viewModel);

	bool ResetSuitViewStatus();

	void ResetInventoryReddot();

	void Reset();
}
