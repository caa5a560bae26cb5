using UnityEngine;

/// <summary>
/// Shows a number with digit sprites: the children's sprites, left to right, take its digits and
/// the children past its length are hidden.
/// </summary>
public class SpriteNumber : MonoBehaviour {
    public string spritePrefix = "score_num_";
    private long value;

    public long number {
        get { return value; }
        set {
            this.value = value;
            string digits = value.ToString();
            for (int i = 0; i < transform.childCount; ++i) {
                GameObject digit = transform.GetChild(i).gameObject;
                digit.SetActive(i < digits.Length);
                if (i < digits.Length) {
                    digit.GetComponent<UISprite>().spriteName = spritePrefix + digits[i];
                }
            }
        }
    }
}
