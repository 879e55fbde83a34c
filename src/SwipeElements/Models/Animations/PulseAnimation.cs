/*
 * When PlayPulseAnimation is called, this transform scales up by maxScaleFactor and then back to
 * one, with each half taking animationDuration.
 */
using UnityEngine;
using DG.Tweening;

namespace SwipeElements.Models.Animations {
	public class PulseAnimation : MonoBehaviour {
		public float animationDuration = 0.3f; 
		public float maxScaleFactor = 1.5f;

		public void PlayPulseAnimation() {
			// With the defaults, the transform reaches 1.5 times its size at 0.3 seconds and is
			// back at one at 0.6 seconds.
			transform.DOScale(Vector3.one * maxScaleFactor, animationDuration)
				.SetEase(Ease.OutCubic)
				.OnComplete(() =>{
					//Return original size
					transform.DOScale(Vector3.one, animationDuration)
						.SetEase(Ease.OutCubic);
				});
		}
	}
}
