/*
 * Each frame sets the attached UILabel's alpha to the sine of time times blinkSpeed, pulsing every
 * 2π/blinkSpeed seconds.
 */
using UnityEngine;

public class BlinkUILabel : MonoBehaviour
{
	public float blinkSpeed = 4f;

	private UILabel blinkTarget;

	private void Start()
	{
		blinkTarget = base.gameObject.GetComponent<UILabel>();
	}

	private void Update()
	{
		blinkTarget.alpha = Mathf.Sin(Time.time * blinkSpeed);
	}
}
