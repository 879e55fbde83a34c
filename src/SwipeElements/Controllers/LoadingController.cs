using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SwipeElements.View;

namespace SwipeElements.Controllers {
    
    /// <summary>
    /// Drives the black fade overlay used for every scene change; each animated transition is two
    /// halves of fadeAnimationDuration, so the default 0.3 gives 0.15 s to black and 0.15 s back.
    /// </summary>
    public class LoadingController : MonoBehaviour {

        /// <summary>
        /// Индикатор загрузки сцены
        /// </summary>
        public LoadingPanelView loadingPanelView;

        /// <summary>
        /// Изображение затухания композиции (нужно для завершения композиции анимацией затухания изображения)
        /// </summary>
        public Image fadeImage;

        /// <summary>
        /// Время анимации затухания композиции
        /// </summary>
        public float fadeAnimationDuration = 0.3f;
        
        /// <summary>
        /// Цвет "прозрачности"
        /// </summary>
        private static readonly Color ClearColor = new Color(0, 0, 0, 0);

        /// <summary>
        /// Вспышка загрузочной панели
        /// </summary>
        /// <param name="onFadeOut">Действие на момент затухания экрана</param>
        /// <param name="onComplete">Действие при завершении анимации</param>
        public void FlickAnimation(Action onFadeOut, Action onComplete) {
            // The loading panel is hidden first so the flash reveals only the overlay, not the
            // loading indicator.
            loadingPanelView.gameObject.SetActive(false);
            fadeImage.color = ClearColor;

            // onFadeOut runs while the screen is fully black, so anything swapped there is never
            // seen changing.
            fadeImage.DOFade(1.0f, fadeAnimationDuration / 2.0f).SetEase(Ease.InCubic).OnComplete(() => {
                if (onFadeOut != null)
                    onFadeOut();
                
                fadeImage.DOFade(0.0f, fadeAnimationDuration / 2.0f).SetEase(Ease.OutCubic).OnComplete(() => {
                    if (onComplete != null)
                        onComplete();
                });
            });
        }
        /// <summary>
        /// Затухание загрузочной панели
        /// </summary>
        /// <param name="onComplete">Действие при завершении анимации</param>
        /// <param name="animated">Отображать ли эффект анимации</param>
        public void FadeInLoadingView(Action onComplete, bool animated = true) {
            // fadeIn true means the loading panel ends up visible once the overlay clears.
            FadeLoadingView(true, onComplete, animated);
        }

        /// <summary>
        /// Появление загрузочной панели
        /// </summary>
        /// <param name="onComplete">Действие при завершении анимации</param>
        /// <param name="animated">Отображать ли эффект анимации</param>
        public void FadeOutLoadingView(Action onComplete, bool animated = true) {
            FadeLoadingView(false, onComplete, animated);
        }

        /// <summary>
        /// Анимация появления загрузочной панели
        /// </summary>
        /// <param name="fadeIn">Затухание или появление</param>
        /// <param name="onComplete">Действие при завершении анимации</param>
        /// <param name="animated">Отображать ли эффект анимации</param>
        private void FadeLoadingView(bool fadeIn, Action onComplete, bool animated = true) {
            // OnShow is called on every change, including hiding, before the panel's active state
            // is set.
            loadingPanelView.OnShow();

            // Without animation the panel switches at once and onComplete runs synchronously,
            // before this method returns.
            if (!animated) {
                loadingPanelView.gameObject.SetActive(fadeIn);
                fadeImage.color = ClearColor;
                
                if (onComplete != null)
                    onComplete();
            } else {
                // The panel starts in the opposite state so the switch at full black is the only
                // visible change.
                loadingPanelView.gameObject.SetActive(!fadeIn);
                fadeImage.color = ClearColor;

                fadeImage.DOFade(1.0f, fadeAnimationDuration / 2.0f).SetEase(Ease.InCubic).OnComplete(() => {
                    // The panel is toggled under a fully opaque overlay, hiding the jump.
                    loadingPanelView.gameObject.SetActive(fadeIn);

                    fadeImage.DOFade(0.0f, fadeAnimationDuration / 2.0f).SetEase(Ease.OutCubic).OnComplete(() => {
                        if (onComplete != null)
                            onComplete();
                    });
                });
            }
        }
    }
}
