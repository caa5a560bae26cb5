/*
 * Steps a UI Image through a sprite array at a fixed frame rate. When not looping, it disables
 * itself after the last frame, which hides the image through OnDisable.
 */
using UnityEngine;

namespace ELSARIA
{
	[RequireComponent(typeof(UnityEngine.UI.Image))]
	public class UWSpriteAnimation : MonoBehaviour
	{
		public Sprite[] sprites;
		public int fps = 30;
		public bool isLoop;

		UnityEngine.UI.Image image;
        int showIndex = -1;
		float elapsedTime;

		void Awake()
		{
			image = GetComponent<UnityEngine.UI.Image>();
		}

		void OnEnable()
		{
            if (image == null)
            {
                image = GetComponent<UnityEngine.UI.Image>();
            }

			showIndex = -1;
            elapsedTime = 0;
			// Needs at least one sprite, and every enable restarts from the first frame.
			image.sprite = sprites[0];
			image.enabled = true;
		}

		void OnDisable()
		{
			image.enabled = false;
		}

		void Update()
		{
			// The index is taken before time is added, so the first Update shows frame 0; at 30
			// fps, 0.1 s elapsed gives frame 3.
			var index = Mathf.FloorToInt(fps * elapsedTime);
			elapsedTime += Time.deltaTime;

			if (isLoop)
			{
				index = index % sprites.Length;
			}

			if (index < sprites.Length)
			{
				if (showIndex != index)
				{
					showIndex = index;
					image.sprite = sprites[showIndex];
				}
			}
			else
			{
				enabled = false;
			}
		}
	}
}
