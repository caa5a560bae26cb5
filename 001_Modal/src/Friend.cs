using System.Collections.Generic;

/// <summary>
/// An entry of the player's friend list.
/// </summary>
public class Friend
{
	public int friend_user_id;

	public static explicit operator Friend(Dictionary<string, string> row)
	{
		if (row == null) {
			return null;
		}
		return new Friend { friend_user_id = int.Parse(row["friend_user_id"]) };
	}
}
