/*
 * Runs the title screen. Continue is enabled only when saved data exists, and New Game goes either
 * straight into the story or to a confirmation window. A saved game starts by resetting the HUD,
 * loading SaveLoadScript.Nodes and loading scene 1 asynchronously. BlockedPanel is turned on
 * before each transition. Exit and Continue go through the ads SDK first when it asks for that,
 * and the remaining buttons open external web pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    [SerializeField]
    Button ContinueButton;
    [SerializeField]
    GameObject BlockedPanel;
    [SerializeField]
	GameObject _Version;
	[SerializeField]
	GameObject _Demo;
	private void Awake()
    {
		_Version.SetActive(true);
		_Demo.SetActive(false);
	}
	void OnEnable()
    {
        // SaveExists only checks PlayerPrefs for the DruidPosX key. When Continue is usable, it
        // becomes the selected object.
        ContinueButton.interactable = SaveLoadScript.SaveExists();
        if (ContinueButton.interactable)
        {
            GetComponent<SelectOnInput>().selectedObject = ContinueButton.gameObject;
        }
    }
    public GameObject GetBlockedPanel()
    {
        return BlockedPanel;
    }
    public void Settings()
    {
        GameManager.CanvasGame.GetSettings().MusicSlider.value = GameManager.Music;
        GameManager.CanvasGame.GetSettings().SoundSlider.value = GameManager.Sound;
        GameManager.CanvasGame.GetSettings().gameObject.SetActive(true);
    }
    /// <summary>
    /// load forces a new game even when a save exists. Without it, an existing save sends the
    /// player to the confirm window.
    /// </summary>
    public void NewGame(bool load)
    {
        if (!SaveLoadScript.SaveExists() | load)
        {
            BlockedPanel.SetActive(true);
            GameManager.CanvasGame.GetHistory().SetHistory();
        }
        else
        {
            GameManager.CanvasGame.GetConfirmWindow().SetActive(true);
        }
    }
    public void ContinueGame()
    {
        if (com.brirevio.sdk.BrirevioSDK.GetInstance().IsAdsEnabled())
        {
            com.brirevio.sdk.BrirevioSDK.GetInstance().InterstitialAd();
        }
        // Clears quest counters and HUD leftovers before Load replaces Nodes and the game scene is
        // requested.
        GameManager.CanvasGame.GetInterface().DisableAll();
        BlockedPanel.SetActive(true);
        SaveLoadScript.Load();
        GameManager.CanvasGame.GetMainMenu().SetActive(false);
        SceneManager.LoadSceneAsync(1);
        GameManager.CanvasGame.LoadSceneCoroutine();
    }
    public void Exit()
    {
        BlockedPanel.SetActive(true);
        if (com.brirevio.sdk.BrirevioSDK.GetInstance().ShouldUseSDKExit())
        {
            com.brirevio.sdk.BrirevioSDK.GetInstance().Exit();
        }
        Application.Quit();
    }
    public void Credits()
    {
        GameManager.CanvasGame.GetCredits().StartText();
    }
    public void ButtonVk()
    {
        Application.OpenURL("https://vk.com/example_game_studio");
    }
    public void ButtonFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
    }
    public void ButtonTwitter()
    {
        Application.OpenURL("https://twitter.com/Example_Studio");
    }
    public void ButtonSteam()
    {
        Application.OpenURL("https://store.steampowered.com/developer/ExampleGameStudio");
    }
    public void ButtonOurNewGame()
    {
        Application.OpenURL("https://store.steampowered.com/app/0000000/ExampleGame/");
    }
}
