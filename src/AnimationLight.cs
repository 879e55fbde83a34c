/*
 * Fades this object's Image like an overlay: turning the light On fades it to transparent, Off
 * fades it to opaque, and the OnComplete event fires when the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimationLight : MonoBehaviour {
	public enum EDirectionLight { On, Off }
	public delegate void CompleteLight();

	Image image;

	public event CompleteLight OnComplete;

    public float time = 0;

	public AnimationCurve curve;

	void Awake () {
		image = GetComponent<Image> ();
	}


	void Update () {

	}

	public void TurnLight(EDirectionLight type) {
		image.DOKill ();
		// Only the opaque Off state catches raycasts, so the overlay blocks clicks beneath it.
		// DOKill first stops any half-finished fade so that two fades never run at once.
		image.raycastTarget = type == EDirectionLight.Off;
		image.DOFade (type == EDirectionLight.On ? 0 : 1, time).SetEase (curve).OnComplete (() => {
			if (OnComplete != null)
				OnComplete.Invoke ();
			image.raycastTarget = type == EDirectionLight.Off;
		});
	}
}
