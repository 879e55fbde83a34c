using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Fillwords.Utils;

/// <summary>
/// Сцена загрузки игры
/// </summary>
public class SplashScreenController : MonoBehaviour
{
	/// <summary>
	/// Слайдер загрузки сцен
	/// </summary>
	public Slider loadingProgress;

	/// <summary>
	/// Отображает значение загрузки сцен в процентах
	/// </summary>
	public Text loadingValueText;

	private void Start()
	{
		StartCoroutine(LoadMainSceneAsync());
	}

	/// <summary>
	/// Асинхронная загрузка главного меню
	/// </summary>
	private IEnumerator LoadMainSceneAsync()
	{
		// Progress stops short of 1 until the scene activates, so the text may never reach 100%.
		var loadSceneOperation = SceneManager.LoadSceneAsync("Main");
		while (!loadSceneOperation.isDone)
		{
			loadingProgress.value = loadSceneOperation.progress;
			loadingValueText.text = (int) (loadSceneOperation.progress * 100) + "%";
			yield return null;
		}
	}
}
