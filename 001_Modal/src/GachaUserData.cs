using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One gacha as the server gives it to the player: its prices, the draws left, whether the player
/// can pay a single or a many draw, and its period ("yyyy-MM-dd HH:mm:ss").
/// </summary>
public class GachaUserData
{
	public int gachaId;
	public string gachaTitle;
	public int gachaPrice;
	public int gachaManyPrice;
	public int gachaPurchasePrice;
	public int gachaLastCount;
	public int gachaManyLastCount;
	public bool isGachaPriceExec;
	public bool isGachaManyPriceExec;
	DateTime startDate;
	DateTime endDate;

	public GachaUserData(Dictionary<string, object> data)
	{
		gachaId = data["gachaId"].ToInt();
		gachaTitle = data["gachaTitle"].ToString();
		gachaPrice = data["gachaPrice"].ToInt();
		gachaManyPrice = data["gachaManyPrice"].ToInt();
		gachaPurchasePrice = data["gachaPurchasePrice"].ToInt();
		gachaLastCount = data["gachaLastCount"].ToInt();
		gachaManyLastCount = data["gachaManyLastCount"].ToInt();
		isGachaPriceExec = data["isGachaPriceExec"].ToBool();
		isGachaManyPriceExec = data["isGachaManyPriceExec"].ToBool();
		startDate = Date(data["startDate"]);
		endDate = Date(data["endDate"]);
	}

	static DateTime Date(object text)
	{
		return DateTime.ParseExact(text.ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Whether now is within the gacha's period.
	/// </summary>
	public bool IsDateEnable()
	{
		return startDate <= DateTime.Now && DateTime.Now < endDate;
	}

	public string StartDate(string format)
	{
		return startDate.ToString(format, CultureInfo.InvariantCulture);
	}
}
