/*
 * Drives the in-game HUD: inventory and skill slots, the selector that glides to the active skill,
 * the sliding spells panel, the object-name label, the dialog bubble, the magic-mushroom counter
 * popup and the tutorial hints. Other scripts call its public methods, reaching it through
 * GameManager.CanvasGame.GetInterface(). It reads and writes shared state on the static
 * GameManager and on SaveLoadScript.Nodes. Each timed effect runs as a coroutine whose handle is
 * kept in a field, so a new request stops the running one first. DisableAll resets quest counters
 * and hides the HUD pieces, and MainMenuScript calls it before a save is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Interface : MonoBehaviour
{
    [SerializeField]
    Text ObjectName, MushroomsNum;
    [SerializeField]
    CanvasGroup MushroomsWindow;
    [SerializeField]
    List<InventoryItemScript> _inventoryItems;
    [SerializeField]
    RectTransform _dialogWindow;
    [SerializeField]
    Text DialogText;
    [SerializeField]
    List<InventoryItemScript> _skills;
    [SerializeField]
    Transform _whell;

    /// <summary>
    /// A coroutine clears its own handle when it finishes, so null means nothing to stop. The
    /// tutorial fade-in clears its handle as soon as the hint is fully shown.
    /// </summary>
    private Coroutine _whellRotatingRoutine, _mushroomRoutine, _trainingRoutine;
    
    /// <summary>
    /// True while the spells panel is raised. It flips only after a slide has finished.
    /// </summary>
    bool showSpells;
    [SerializeField]
    Localize _traningText;
    [SerializeField]
    CanvasGroup TraningWindow;
    [SerializeField]
    Transform SkillsPanel;
    [SerializeField]
    Image ActiveSkillMob, UseButtonMob;
    [SerializeField]
    Sprite[] UseButtonSpritesMob;

    /// <summary>
    /// Zeroes the quest flags and counters on GameManager and hides all inventory and skill slots.
    /// It parks the hidden selector on skill slot 1 and resets the use button to sprite 0. The
    /// mushroom and tutorial coroutines are stopped before their windows are hidden, so no running
    /// fade or follow-up hint changes them afterwards.
    /// </summary>
    public void DisableAll()
    {
        GameManager.HasSkill = false;
        GameManager.QuestItemHoney = false;
        GameManager.QuestCaveCold = false;
        GameManager.QuestCaveHot = false;
        GameManager.QuestItemFish = false;
        GameManager.QuestFlowersLive = 0;
        GameManager.QuestItemApple = 0;
        GameManager.QuestItemBerry = 0;
        GameManager.QuestItemMushroom = 0;
        GameManager.QuestItemNuts = 0;
        GameManager.QuestItemWorms = 0;
        GameManager.QuestItemWood = 0;
        GameManager.MagicMushroomCount = 0;
        for (int i = 0; i < _inventoryItems.Count; i++)
        {
            _inventoryItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < _skills.Count; i++)
        {
            _skills[i].gameObject.SetActive(false);
        }
        _whell.gameObject.SetActive(false);
        UseButtonMob.sprite = UseButtonSpritesMob[0];
        _whell.position = GetSkill(1).position;
        ObjectName.text = null;
        if (_mushroomRoutine != null)
        {
            StopCoroutine(_mushroomRoutine);
        }
        MushroomsWindow.gameObject.SetActive(false);
        if (_trainingRoutine != null)
        {
            StopCoroutine(_trainingRoutine);
        }
        TraningWindow.gameObject.SetActive(false);
        SetDialogWindow(false);
    }
    /// <summary>
    /// num indexes UseButtonSpritesMob. DisableAll restores index 0.
    /// </summary>
    public void SetUseButtonMob(int num)
    {
        UseButtonMob.sprite = UseButtonSpritesMob[num];
    }
    public void UsePress()
    {
        GameManager.Controller.UsePress();
    }
    public void ButtonSpell()
    {
        StartCoroutine(ShowSpellsPanel());
    }
    
    /// <summary>
    /// Opens the map with scaled time frozen. MapScript.Return sets timeScale back to 1.
    /// </summary>
    public void ButtonMap()
    {
        GameManager.CanvasGame.GetMap().SetActive(true);
        Time.timeScale = 0;
    }
    public void ButtonMenu()
    {
        GameManager.CanvasGame.GetMenu().SetActive(true);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Slides SkillsPanel between y = -634 (hidden) and y = -375 (shown), then snaps to the end
    /// value. Each frame it moves 8 * Screen.height / 320 units, counting frames rather than
    /// Time.deltaTime. On a 640-pixel screen that is 16 units a frame, so the 259-unit trip takes
    /// 17 frames. Opening hides the small active-skill icon; closing shows it with the active
    /// skill's sprite if a skill is owned.
    /// </summary>
    private IEnumerator ShowSpellsPanel()
    {
        // At tutorial step 2, pressing the spells button dismisses the current hint, which
        // advances the step.
        if (SaveLoadScript.Nodes.TrainingNum == 2)
        {
            DisableTrainingWindow();
        }
        if (!showSpells)
        {
            while (SkillsPanel.localPosition.y < -375)
            {
                SkillsPanel.localPosition = new Vector3(0, SkillsPanel.localPosition.y + 8 * (Screen.height / 320f));
                yield return null;
            }
            SkillsPanel.localPosition = new Vector3(0, -375);
            showSpells = true;
            ActiveSkillMob.gameObject.SetActive(false);
        }
        else if (showSpells)
        {
            while (SkillsPanel.localPosition.y > -634)
            {
                SkillsPanel.localPosition = new Vector3(0, SkillsPanel.localPosition.y - 8 * (Screen.height / 320f));
                yield return null;
            }
            SkillsPanel.localPosition = new Vector3(0, -634);
            showSpells = false;
            if (GameManager.HasSkill)
            {
                ActiveSkillMob.sprite = _skills[GameManager.ActiveSkill].GetComponent<Image>().sprite;
                ActiveSkillMob.gameObject.SetActive(true);
            }
        }
    }
    public void SetObjectName(string objectName)
    {
        ObjectName.text = objectName;
    }

    public void SetMushroomWindow()
    {
        if (_mushroomRoutine != null)
        {
            StopCoroutine(_mushroomRoutine);
        }

        _mushroomRoutine = StartCoroutine(SetMushroomWindowCoroutine());
    }
    
    public void SetItem (int num, int count = 1, bool light = true)
    {
        _inventoryItems[num].SetItem(count, light);
    }

    public void DisableItem (int num)
    {
        _inventoryItems[num].gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Skill slots show no count, so 0 is passed. The selector then moves to
    /// GameManager.ActiveSkill, which need not be num.
    /// </summary>
    public void SetSkill (int num, bool light = true)
    {
        _skills[num].SetItem(0, light);
        SetWhellRotating();
    }

    public Transform GetSkill(int num)
    {
        return _skills[num].transform;
    }

    public void SetWhell(bool active)
    {
        _whell.gameObject.SetActive(active);
    }

    /// <summary>
    /// Unity won't start a coroutine on an inactive GameObject. While the HUD is hidden, the old
    /// move is only stopped and the selector stays where it is.
    /// </summary>
    public void SetWhellRotating()
    {
        if (_whellRotatingRoutine != null)
        {
            StopCoroutine(_whellRotatingRoutine);
        }

        if (gameObject.activeInHierarchy)
        {
            _whellRotatingRoutine = StartCoroutine(RotateWhellCoroutine());
        }
    }

    public void SetDialogText(string text)
    {
        DialogText.text = text;
    }
    public void SkillPress(int Num)
    {
        GameManager.ActiveSkill = Num;
        SetWhellRotating();
    }
    public void SetDialogWindowPos(Vector2 animalPos)
    {
        _dialogWindow.position = animalPos;
    }

    public void SetDialogWindow(bool active)
    {
        _dialogWindow.gameObject.SetActive(active);
    }

    /// <summary>
    /// With timer true, the hint hides itself 7 seconds after fading in. With false, it stays up
    /// until DisableTrainingWindow runs.
    /// </summary>
    public void SetTrainingWindow(bool timer)
    {
        if (_trainingRoutine != null)
        {
            StopCoroutine(_trainingRoutine);
        }        
        _trainingRoutine = StartCoroutine(SetTrainingCoroutine(timer));
    }

    public void DisableTrainingWindow()
    {
        if (_trainingRoutine != null)
        {
            StopCoroutine(_trainingRoutine);
        }
        _trainingRoutine = StartCoroutine(DisableTrainingCoroutine());
    }

    /// <summary>
    /// After a 2-second wait, steps 0 and 3 get the self-hiding hint and steps 1 and 2 the
    /// persistent one. Any other step shows nothing.
    /// </summary>
    public void StartTraining()
    {
        StartCoroutine(TrainingGo());
    }

    IEnumerator TrainingGo()
    {
        yield return new WaitForSeconds(2);
        if (SaveLoadScript.Nodes.TrainingNum == 0 || SaveLoadScript.Nodes.TrainingNum == 3)
        {
            GameManager.CanvasGame.GetInterface().SetTrainingWindow(true);
        }
        else if (SaveLoadScript.Nodes.TrainingNum == 1 || SaveLoadScript.Nodes.TrainingNum == 2)
        {
            GameManager.CanvasGame.GetInterface().SetTrainingWindow(false);
        }
    }

    #region Coroutines

    /// <summary>
    /// Fades the counter in over 0.8 s, holds it for 3 s and fades it out over 0.8 s.
    /// Time.deltaTime is 0 while timeScale is 0, and WaitForSeconds uses scaled time, so the popup
    /// freezes while the map or menu is open.
    /// </summary>
    private IEnumerator SetMushroomWindowCoroutine()
    {
        MushroomsNum.text = GameManager.MagicMushroomCount + "/21";
        MushroomsWindow.alpha = 0;
        MushroomsWindow.gameObject.SetActive(true);

        float currTime = 0;
        float time = 0.8f;
        while (currTime <= time)
        {
            currTime += Time.deltaTime;
            MushroomsWindow.alpha = currTime / time;
            yield return null;
        }

        yield return new WaitForSeconds(3f);

        currTime = time;
        while (currTime > 0)
        {
            currTime -= Time.deltaTime;
            MushroomsWindow.alpha = currTime / time;
            yield return null;
        }

        MushroomsWindow.gameObject.SetActive(false);
        _mushroomRoutine = null;
    }

    /// <summary>
    /// Waits one physics step, then splits each axis distance to the active skill slot into 15
    /// steps, one per fixed update. For example, x = 100 heading for x = 250 moves 10 units a step.
    /// The x branches carry y along with them; y alone is stepped only when x already matches.
    /// Passing the target snaps straight onto it.
    /// </summary>
    private IEnumerator RotateWhellCoroutine()
    {
        yield return new WaitForFixedUpdate();

        float PosX = GetSkill(GameManager.ActiveSkill).position.x;
        float PosY = GetSkill(GameManager.ActiveSkill).position.y;
        float ratioX = Mathf.Abs(PosX - _whell.position.x) / 15;
        float ratioY = Mathf.Abs(PosY - _whell.position.y) / 15;

        // Up to here ratioY is a magnitude. This gives it the sign of the vertical move needed.
        if (_whell.position.y > PosY)
            ratioY = -ratioY;

        if (_whell.position.x < PosX)
        {
            while (_whell.position.x < PosX)
            {
                _whell.position = new Vector3(_whell.position.x + ratioX, _whell.position.y + ratioY);
                if (_whell.position.x >= PosX)
                    _whell.position = new Vector3(PosX, PosY);
                yield return new WaitForFixedUpdate();
            }
        }
        else if (_whell.position.x > PosX)
        {
            while (_whell.position.x > PosX)
            {
                _whell.position = new Vector3(_whell.position.x - ratioX, _whell.position.y + ratioY);
                if (_whell.position.x <= PosX)
                    _whell.position = new Vector3(PosX, PosY);
                yield return new WaitForFixedUpdate();
            }
        }
        else if (_whell.position.y < PosY)
        {
            while (_whell.position.y < PosY)
            {
                _whell.position = new Vector3(_whell.position.x, _whell.position.y + ratioY);
                if (_whell.position.y >= PosY)
                    _whell.position = new Vector3(PosX, PosY);
                yield return new WaitForFixedUpdate();
            }
        }
        else if (_whell.position.y > PosY)
        {
            while (_whell.position.y > PosY)
            {
                _whell.position = new Vector3(_whell.position.x, _whell.position.y + ratioY);
                if (_whell.position.y <= PosY)
                    _whell.position = new Vector3(PosX, PosY);
                yield return new WaitForFixedUpdate();
            }
        }
        _whellRotatingRoutine = null;
    }

    /// <summary>
    /// The text key is MOB_TRAINING_ followed by the current step, for example MOB_TRAINING_3.
    /// </summary>
    private IEnumerator SetTrainingCoroutine(bool timer)
    {
        TraningWindow.alpha = 0;
        TraningWindow.gameObject.SetActive(true);

        float currTime = 0;
        float time = 0.8f;
        _traningText.SetLocalizationKey("MOB_TRAINING_" + SaveLoadScript.Nodes.TrainingNum);
        while (currTime <= time)
        {
            currTime += Time.deltaTime;
            TraningWindow.alpha = currTime / time;
            yield return null;
        }
        _trainingRoutine = null;
        if (timer)
        {
            yield return new WaitForSeconds(7f);
            _trainingRoutine = StartCoroutine(DisableTrainingCoroutine());
        }
    }
    /// <summary>
    /// Fades the hint out, advances TrainingNum and shows the next hint: new steps 1 and 2 get no
    /// timer, steps 3 and 4 get one. Traced from step 0, the timed hint hides and step 1 appears.
    /// Step 2 ends through the spells button. Steps 3 and 4 each time out, leaving step 5 with
    /// nothing shown.
    /// </summary>
    private IEnumerator DisableTrainingCoroutine()
    {
        float time = 0.8f;
        float currTime = time;
        do
        {
            currTime -= Time.deltaTime;
            TraningWindow.alpha = currTime / time;            
            yield return null;
        } while (currTime > 0);
        // Sets an exact 0, since the last step can leave alpha slightly below zero.
        TraningWindow.alpha = 0;
        TraningWindow.gameObject.SetActive(false);
        SaveLoadScript.Nodes.TrainingNum++;
        _trainingRoutine = null;
        if (SaveLoadScript.Nodes.TrainingNum == 1 || SaveLoadScript.Nodes.TrainingNum == 2)
        {
            _trainingRoutine = StartCoroutine(SetTrainingCoroutine(false));
        }
        else if (SaveLoadScript.Nodes.TrainingNum == 3 || SaveLoadScript.Nodes.TrainingNum == 4)
        {
            _trainingRoutine = StartCoroutine(SetTrainingCoroutine(true));
        }
    }

    #endregion
}
