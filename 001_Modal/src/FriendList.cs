/*
 * Draws one player's row; the caller must set friendDetail, listCosplayBase and isFriend before
 * calling Draw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One player's row: the name, the costume worn and the friend mark.
/// </summary>
public class FriendList : MonoBehaviour
{
	public Dictionary<string, object> record;
	public List<Dictionary<string, string>> listCosplayBase;
	public Friend friend;
	public FriendDetail friendDetail;
	public bool isFriend;

	public void Draw()
	{
		// The card id is matched as text against each row's card_id; with no match, the costume
		// label is left empty.
		Dictionary<string, string> cosplay = listCosplayBase.Find(d => d["card_id"] == friendDetail.equip_card_id.ToString());
		transform.FindChild("Name").GetComponent<UILabel>().text = friendDetail.name;
		transform.FindChild("Cosplay").GetComponent<UILabel>().text = cosplay == null ? string.Empty : ((CosplayBase)cosplay).name;
		transform.FindChild("FriendMark").gameObject.SetActive(isFriend);
	}
}
