using DG.Tweening;
using SwipeElements.Models.Animations;
using UnityEngine;

namespace SwipeElements.View
{
    /// <summary>
    /// Loading indicator; pulses each time the loading view changes.
    /// </summary>
    public class LoadingPanelView : MonoBehaviour
    {
        public void OnShow()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            GetComponent<PulseAnimation>().PlayPulseAnimation();
        }
    }
}
