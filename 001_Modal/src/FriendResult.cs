using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The dialog that tells the outcome of a friend request and to whom it went.
/// </summary>
public class FriendResult : DialogBase
{
	public enum ResultStatus
	{
		Apply,
	}

	public ResultStatus ResultStatusKey;
	public List<object> resultDetails = new List<object>();

	protected override void Awake()
	{
		UIEventListener.Get(transform.FindChild("BG/ButtonClose").gameObject).onClick = Close;
	}

	public void Draw()
	{
		if (ResultStatusKey == ResultStatus.Apply) {
			transform.FindChild("BG/Label1").GetComponent<UILabel>().text = "ともだち申請をおくりました。";
		}
		IEnumerable<string> names = Util.ConvertListObjectToDictionary(resultDetails).Select(d => d["name"].ToString());
		transform.FindChild("BG/Label2").GetComponent<UILabel>().text = string.Join("\n", names.ToArray());
	}
}
