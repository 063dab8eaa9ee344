using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Управляет игровыми данными.
/// </summary>
public class GameManager
{
    #region Глобальные свойства

    // Сохранения игры
    public static int Music { get; set; }
    public static int Sound { get; set; }

    // Текущее состояние игры
    public static States GameState { get; set; }


    /// <summary>
    /// Static references shared across scenes.
    /// </summary>
    public static UIController CanvasGame { get; set; }
    public static GameController GameController { get; set; }
    public static Controller Controller { get; set; }


    // Приобретённые умения магического живорода
    public static bool HasSkill { get; set; }


    // Состояния выполнения квестов
    public static bool QuestItemHoney { get; set; }
    /// <summary>
    /// Counters next to flags; the int ones count items.
    /// </summary>
    public static int QuestFlowersLive { get; set; }
    public static bool QuestCaveCold { get; set; }
    public static bool QuestCaveHot { get; set; }
    public static bool QuestItemFish { get; set; }
    public static int QuestItemApple { get; set; }
    public static int QuestItemBerry { get; set; }
    public static int QuestItemMushroom { get; set; }
    public static int QuestItemNuts { get; set; }
    public static int QuestItemWorms { get; set; }
    public static int QuestItemWood { get; set; }


    // Количество взятых грибов
    public static int MagicMushroomCount { get; set; }


    // Активная способность магического живорода
    public static int ActiveSkill { get; set; }


    // Массив текста на игровых языках
    public static Dictionary<string, Dictionary<string, string>> LocalizeText { get; set; }

    // Текущий язык игры
    public static string Language { get; set; }

    #endregion
}
