/*
 * Each physics step, this object follows the target's x position while keeping its own y and z.
 */
using UnityEngine;

public class InvisibleFloor : MonoBehaviour {
	public float limitX;
	[HideInInspector]
	public GameObject target;

	void FixedUpdate () {
		if(!target){
			return;
		}
		Vector3 posInFloor = transform.position;
		posInFloor.x = target.transform.position.x;
		transform.position = posInFloor;
		// It destroys itself once its x goes past limitX.
		if(posInFloor.x > limitX){
			Destroy(gameObject);
		}
	}
}
