using System.Collections.Generic;

/// <summary>
/// A row of the coin_item master: an item bought with coins, num of it for coin_price.
/// </summary>
public class CoinItem
{
    public int id;
    public int coin_price;
    public int num;

    public static explicit operator CoinItem(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new CoinItem
        {
            id = int.Parse(row["id"]),
            coin_price = int.Parse(row["coin_price"]),
            num = int.Parse(row["num"]),
        };
    }
}
