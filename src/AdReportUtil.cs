using System.Collections.Generic;

/// <summary>
/// Revenue reports for the ad networks' dashboards, recorded newest last.
/// </summary>
public static class AdReportUtil
{
	public static readonly List<string> Reports = new List<string>();

	public static void ReportIap(double price, string title, string currency, string productId)
	{
		Reports.Add("iap " + productId + " " + title + " " + price + " " + currency);
	}
}
