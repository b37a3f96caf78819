using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Read-side queries over suits and series: equipped slots, owned lists, shop series, purchase
/// limits and view models for display.
/// </summary>
public interface ISuitDataProvider
{
	SuitModel EquipedSuitAtPosition(int position);

	int SuitEquipPosition(SuitModel model);

	List<SuitModel> AllOwnedSuit();

	SuitSeriesModel GetSeriesModelBySeriesID(int seriesId);

	/// <summary>
	/// Takes the caller's list by ref, so the implementation can replace it, and also returns an
	/// int.
	/// </summary>
	int FilterSuitsByProperty(ref List<SuitModel> suitModels, int property);

	List<SuitSeriesModel> GetSeriesModelsInShop();

	SuitViewModel GetSuitViewModel(SuitModel model);

	SuitViewModel GetShopSuitViewModel(int uniquId);

	SuitSeriesViewModel GetSuitSeriesViewModel(SuitSeriesModel seriesModel);

	SuitSeriesViewModel GetSuitSeriesViewModel(int seriesId);

	/// <summary>
	/// Returns a UnityEngine Color for the label of the current equip slot.
	/// </summary>
	Color CurrentEquipSlotPositionLabelColor();

	bool CanBuyMoreSuitSeries(int seriesId);
}
