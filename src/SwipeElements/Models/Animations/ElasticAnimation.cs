/*
 * On start, this transform stretches slowly to 105% width and 102% height and back again, in an
 * endless loop.
 */
using UnityEngine;
using DG.Tweening;

namespace SwipeElements.Models.Animations {
	public class ElasticAnimation : MonoBehaviour {

		private void Start() {
			PlayAnimation();
		}

		private void PlayAnimation() {
			Sequence mySequence = DOTween.Sequence();
        
			mySequence.Append(transform.DOScale(new Vector3(1.05f, 1.02f, 1), 1.5f)
				.SetEase(Ease.InOutQuad));

			mySequence.Append(transform.DOScale(new Vector3(1, 1, 1), 1.5f)
				.SetEase(Ease.InOutQuad));

			// -1 repeats the sequence forever; each cycle lasts 3 seconds.
			mySequence.SetLoops(-1);
		}
	}
}
