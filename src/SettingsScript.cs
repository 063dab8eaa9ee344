/*
 * Runs the settings panel. It mirrors GameManager's music and sound levels in two sliders, applies
 * slider changes to audio volumes and toggles shadows through quality levels. On Return it stores
 * the levels in PlayerPrefs and restores the Menu or MainMenu state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour
{
    public Slider MusicSlider, SoundSlider;
    [SerializeField]
    GameObject _returnButton;
    [SerializeField]
    Localize _shadowText;
    void Update()
    {
        if (Input.GetButtonDown("Cancel") && GameManager.GameState == States.Settings)
        {
            Return();
        }
    }
    void OnEnable()
    {
        GameManager.GameState = States.Settings;
        MusicSlider.value = GameManager.Music;
        SoundSlider.value = GameManager.Sound;
    }
    public void Return()
    {
        // Scene 1 being loaded means a game is running, so control returns to the pause menu.
        if (SceneManager.GetSceneByBuildIndex(1).isLoaded)
        {
            GameManager.GameState = States.Menu;
        }
        else
        {
            GameManager.GameState = States.MainMenu;
        }
        PlayerPrefs.SetInt("Music", GameManager.Music);
        PlayerPrefs.SetInt("Sound", GameManager.Sound); 
        gameObject.SetActive(false);
    }
    public void ShadowsChange()
    {
        // A missing Shadows key reads as 0, so the first press turns shadows on with quality level
        // 1.
        if (PlayerPrefs.GetInt("Shadows") == 0)
        {
            PlayerPrefs.SetInt("Shadows", 1);
            _shadowText.SetLocalizationKey("On");
            QualitySettings.SetQualityLevel(1);
        }
        else
        {
            PlayerPrefs.SetInt("Shadows", 0);
            _shadowText.SetLocalizationKey("Off");
            QualitySettings.SetQualityLevel(0);
        }
    }
    public void MusicChange()
    {
        GameManager.Music = (int)MusicSlider.value;
        // Volume is the SoundScript's Sound value times the 0-100 slider as a fraction. A base of
        // 0.8 at slider 50 gives 0.4.
        GameManager.CanvasGame.GetComponent<AudioSource>().volume = GameManager.CanvasGame.GetComponent<SoundScript>().Sound * (GameManager.Music / 100.0f);
    }
    public void SoundChange()
    {
        GameManager.Sound = (int)SoundSlider.value;
        AudioSource[] sources = FindObjectsOfType<AudioSource>();
        foreach (var item in sources)
        {
            // Sources tagged Canvas keep their volume. Every other active source must carry a
            // SoundScript.
            if (!item.CompareTag("Canvas"))
            {
                item.volume = item.GetComponent<SoundScript>().Sound * (GameManager.Sound / 100.0f);
            }
        }
    }
}
