/*
 * Caches the object's Collider2D array and Animator on first access; if a lookup gives null, it is
 * repeated on each later access.
 */
using UnityEngine;

public class MonoBehaviourExtends : MonoBehaviour
{
	Collider2D[] collider2Ds__;
	public Collider2D[] collider2Ds
	{
		get
		{
			if (collider2Ds__ == null)
			{
				collider2Ds__ = GetComponents<Collider2D>();
			}

			return collider2Ds__;
		}
	}

	Animator animator__;
	public Animator animator
	{
		get
		{
			if (animator__ == null)
			{
				animator__ = GetComponent<Animator>();
			}

			return animator__;
		}
	}
}
