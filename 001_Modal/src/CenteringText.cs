/*
 * Refresh shifts this object left by half the label's printed width plus offsetX; for example, 100
 * and 20 give x of -60.
 */
using UnityEngine;

public class CenteringText : MonoBehaviour
{
	public UILabel uiLabel;

	public float offsetX;

	public void Refresh()
	{
		base.gameObject.SetActive(false);
		float x = uiLabel.printedSize.x;
		x = (x + offsetX) / 2f;
		base.transform.localPosition = new Vector3(x * -1f, 0f, 0f);
		base.gameObject.SetActive(true);
	}
}
