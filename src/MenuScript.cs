/*
 * Handles the in-game pause menu. Opening it sets the Menu state and shows the cursor. Return
 * resumes play, and Exit saves and goes back to the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using com.brirevio.sdk;

public class MenuScript : MonoBehaviour
{
    void OnEnable()
    {
        GameManager.GameState = States.Menu;
        Cursor.visible = true;
    }
    public void Return()
    {
        Time.timeScale = 1.0f;
        GameManager.GameState = States.Game;
        Cursor.visible = false;
        this.gameObject.SetActive(false);
    }
    public void Settings()
    {
        GameManager.CanvasGame.GetSettings().gameObject.SetActive(true);
    }
	/// <summary>
	/// Restores timeScale before leaving, which ButtonMenu had set to 0. It saves only when game
	/// data is loaded.
	/// </summary>
	public void Exit()
    {
        if (BrirevioSDK.GetInstance().IsAdsEnabled())
        {
            BrirevioSDK.GetInstance().InterstitialAd();
        }
        Time.timeScale = 1.0f;
        if (SaveLoadScript.Nodes != null)
        {
            GameManager.GameController.Save(false);
        }
        GameManager.CanvasGame.GetInterface().gameObject.SetActive(false);
        GameManager.CanvasGame.SetMainMenuActive(true);
        GameManager.CanvasGame.GetInterface().SetDialogWindow(false);
        SceneManager.LoadSceneAsync(0);
        Cursor.visible = true;
        this.gameObject.SetActive(false);
    }
}
