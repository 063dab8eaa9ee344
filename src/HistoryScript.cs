/*
 * Plays the opening story: text fades in over 1.5 seconds, scene 1 loads, the skip button appears
 * once it has loaded, then the text holds six seconds and fades out. Skipping or finishing both
 * end in StartGame, which shows the interface, hides cursor and menu and sets the game state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Скрипт страницы истории, которая выводится в начале игры.
/// </summary>
public class HistoryScript : MonoBehaviour {

	[SerializeField]
	GameObject _skipButton;
	[SerializeField]
	Text _historyText;

	Coroutine _routine;

	/// <summary>
	/// Запускаем страницу.
	/// </summary>
	public void SetHistory()
	{
		// Kept hidden until scene 1 has loaded, so skipping cannot start the game before the level
		// exists.
		_skipButton.SetActive(false);
		gameObject.SetActive(true);
		if (_routine != null)
		{
			StopCoroutine(_routine);
		}
		_routine = StartCoroutine(SetHistoryCoroutine());
	}

	/// <summary>
	/// Пропуск истории.
	/// </summary>
	public void SkipButton()
	{
		if (_routine != null)
		{
			StopCoroutine(_routine);
			_routine = null;
		}
		StartGame();
	}

	/// <summary>
	/// Запуск игры.
	/// </summary>
	public void StartGame()
	{
		GameManager.CanvasGame.GetInterface().gameObject.SetActive(true);
		GameManager.CanvasGame.GetInterface().StartTraining();
		//Курсор
		Cursor.visible = false;
		GameManager.CanvasGame.SetMainMenuActive(false);
		GameManager.GameState = States.Game;
		gameObject.SetActive(false);
	}

	System.Collections.IEnumerator SetHistoryCoroutine()
	{
		float currTime = 0;
		float time = 1.5f;
		do
		{
			// Alpha goes 0 to 1 by currTime/time; the do-while runs at least one frame, and Lerp
			// clamps a final step past 1.
			_historyText.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), currTime/time);
			currTime += Time.deltaTime;
			yield return null;
		}while(currTime <= time);
		SceneManager.LoadSceneAsync(1);
		GameManager.CanvasGame.NewGameAfterHistory();

		while (!SceneManager.GetSceneByBuildIndex(1).isLoaded)
		{
			yield return null;
		}
		_skipButton.SetActive(true);
		yield return new WaitForSeconds(6);
		currTime = 0;
		do
		{
			_historyText.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), currTime / time);
			currTime += Time.deltaTime;
			yield return null;
		}
		while (currTime <= time);
		_routine = null;
		StartGame();
	}
}
