using System.Collections.Generic;

/// <summary>
/// A player as the friend search and the friend list show them.
/// </summary>
public class FriendDetail
{
	public int user_id;
	public string name;
	public int equip_card_id;

	public static explicit operator FriendDetail(Dictionary<string, string> row)
	{
		if (row == null) {
			return null;
		}
		return new FriendDetail
		{
			user_id = int.Parse(row["user_id"]),
			name = row["name"],
			equip_card_id = int.Parse(row["equip_card_id"]),
		};
	}
}
