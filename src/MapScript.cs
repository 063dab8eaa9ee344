/*
 * Shows the world map as a pause screen. On enable it sets the Map state, shows the cursor,
 * centres the map image on the player and shows icons for targets not yet found. Return undoes the
 * pause that Interface.ButtonMap set. When ads are on, Awake asks the ads SDK for a rewarded video
 * and only logs its load and completion.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brirevio.sdk;

public class MapScript : MonoBehaviour
{
    [SerializeField]
    Transform Map;
    [SerializeField]
    List<GameObject> MapIcons;

    private void Awake()
    {
        if (BrirevioSDK.GetInstance().IsAdsEnabled())
        {
            BrirevioSDK.GetInstance().RewardedVideoAd(new IAdsListener(onAdsLoad: () =>
            {
                Debug.Log("onAdsLoad");
            },
                                                            onComplete: () => {
                                                                Debug.Log("video complete");
                                                            })
                );
        }
    }
    void OnEnable()
    {
        GameManager.GameState = States.Map;
        Cursor.visible = true;
        // The offset is -x * 6 + 72 and -z * 4.1 + 144, using the player's world x and z. A player
        // at x = 10, z = 20 puts the map at (12, 62).
        Map.localPosition = new Vector3(-GameManager.Controller.transform.position.x * 6 + 72, -GameManager.Controller.transform.position.z * 4.1f + 144);
        // MapIcons needs at least 30 entries in a fixed order. Icons 0-6 are dead plants, taking
        // plants 0, 3, 1, 2, 4, 5, 6; icons 7-9 are big rocks; icons 10-16 are rabbits. Each stays
        // visible until Searched.
        MapIcons[0].SetActive(!GameManager.GameController.DeadPlants[0].Searched);
        MapIcons[1].SetActive(!GameManager.GameController.DeadPlants[3].Searched);
        MapIcons[2].SetActive(!GameManager.GameController.DeadPlants[1].Searched);
        MapIcons[3].SetActive(!GameManager.GameController.DeadPlants[2].Searched);
        MapIcons[4].SetActive(!GameManager.GameController.DeadPlants[4].Searched);
        MapIcons[5].SetActive(!GameManager.GameController.DeadPlants[5].Searched);
        MapIcons[6].SetActive(!GameManager.GameController.DeadPlants[6].Searched);
        MapIcons[7].SetActive(!GameManager.GameController.BigRocks[0].Searched);
        MapIcons[8].SetActive(!GameManager.GameController.BigRocks[1].Searched);
        MapIcons[9].SetActive(!GameManager.GameController.BigRocks[2].Searched);
        MapIcons[10].SetActive(!GameManager.GameController.Rabbits[0].Searched);
        MapIcons[11].SetActive(!GameManager.GameController.Rabbits[1].Searched);
        MapIcons[12].SetActive(!GameManager.GameController.Rabbits[2].Searched);
        MapIcons[13].SetActive(!GameManager.GameController.Rabbits[3].Searched);
        MapIcons[14].SetActive(!GameManager.GameController.Rabbits[4].Searched);
        MapIcons[15].SetActive(!GameManager.GameController.Rabbits[5].Searched);
        MapIcons[16].SetActive(!GameManager.GameController.Rabbits[6].Searched);
        // Icons 17-25 are three per pit for pits 0, 1 and 2, showing whether Num is 0, 1 or 2.
        // Icons 26-29 are a pair each for pits 0 and 2, split into Num 0 and Num above 0.
        MapIcons[17].SetActive((GameManager.GameController.Pits[0].Num == 0));
        MapIcons[18].SetActive((GameManager.GameController.Pits[0].Num == 1));
        MapIcons[19].SetActive((GameManager.GameController.Pits[0].Num == 2));
        MapIcons[20].SetActive((GameManager.GameController.Pits[1].Num == 0));
        MapIcons[21].SetActive((GameManager.GameController.Pits[1].Num == 1));
        MapIcons[22].SetActive((GameManager.GameController.Pits[1].Num == 2));
        MapIcons[23].SetActive((GameManager.GameController.Pits[2].Num == 0));
        MapIcons[24].SetActive((GameManager.GameController.Pits[2].Num == 1));
        MapIcons[25].SetActive((GameManager.GameController.Pits[2].Num == 2));
        MapIcons[26].SetActive((GameManager.GameController.Pits[0].Num == 0));
        MapIcons[27].SetActive((GameManager.GameController.Pits[0].Num > 0));
        MapIcons[28].SetActive((GameManager.GameController.Pits[2].Num == 0));
        MapIcons[29].SetActive((GameManager.GameController.Pits[2].Num > 0));
    }
    /// <summary>
    /// Puts timeScale back to 1, since ButtonMap froze it.
    /// </summary>
    public void Return()
    {
        Time.timeScale = 1.0f;
        GameManager.GameState = States.Game;
        Cursor.visible = false;
        this.gameObject.SetActive(false);
    }
}
