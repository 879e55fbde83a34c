/*
 * Keeps at most one background effect under this object. Choosing a background destroys the
 * current effect and instantiates the prefab at the given index as a child.
 */
using UnityEngine;

namespace SwipeElements.Controllers
{
    public class BackgroundEffectsController : MonoBehaviour
    {
        public GameObject[] backgroundsEffects;

        private GameObject _backgroundEffect;

        public void SetActiveBackground(int backgroundId)
        {
            if (_backgroundEffect != null)
            {
                Destroy(_backgroundEffect);
                _backgroundEffect = null;
            }
            // backgroundId must be a valid index into backgroundsEffects.
            _backgroundEffect = Instantiate(backgroundsEffects[backgroundId], Vector3.zero, Quaternion.identity);
            // Passing false keeps the prefab's local position, rotation and scale relative to this
            // parent.
            _backgroundEffect.transform.SetParent(transform, false);
        }
    }
}
