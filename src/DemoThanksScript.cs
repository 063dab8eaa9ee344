/*
 * Demo end screen: two buttons open store pages; Exit saves if a game was started, hides the
 * interface, loads scene 0 and shows the cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoThanksScript : MonoBehaviour {

	public void SteamGamePage()
	{
		Application.OpenURL("https://store.steampowered.com/app/552390/Druid/");
	}
	public void GooglePlayGamePage()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElriTec.Druid");
	}

	public void Exit()
	{
		//Сохранение - если игра была начата
		if (SaveLoadScript.Nodes != null)
		{
			// False keeps the druid's current position instead of the fixed start point.
			GameManager.GameController.Save(false);
		}
		GameManager.CanvasGame.GetInterface().gameObject.SetActive(false);
		GameManager.CanvasGame.SetMainMenuActive(true);
		SceneManager.LoadSceneAsync(0);
		//Курсор
		Cursor.visible = true;
		gameObject.SetActive(false);
	}
}
