using System.Collections.Generic;

/// <summary>
/// A row of the payment_coin master: a pack of coins sold in the store.
/// </summary>
public class PaymentCoin
{
    public int id;
    public string name;
    public string price;
    public string product_id;
    public int coin_num;

    public static explicit operator PaymentCoin(Dictionary<string, string> row)
    {
        if (row == null)
        {
            return null;
        }
        return new PaymentCoin
        {
            id = int.Parse(row["id"]),
            name = row["name"],
            price = row["price"],
            product_id = row["product_id"],
            coin_num = int.Parse(row["coin_num"]),
        };
    }
}
