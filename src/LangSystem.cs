using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Система языков: загружает таблицу текстов Resources/Localization в GameManager.LocalizeText и
/// хранит выбранный язык. Таблица разделена табуляцией, первая строка: KEY и коды языков.
/// </summary>
public class LangSystem : MonoBehaviour
{
    // Шрифты языков; Localize берёт второй для корейского
    public Font[] Fonts;

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Таблица загружается один раз за игру
        if (GameManager.LocalizeText == null)
        {
            GameManager.LocalizeText = new Dictionary<string, Dictionary<string, string>>();
            string[] lines = Resources.Load<TextAsset>("Localization").text.Replace("\r", "").Split('\n');
            string[] languages = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                Dictionary<string, string> texts = new Dictionary<string, string>();
                // An empty cell leaves that language out, so Localize falls back to en_US.
                for (int j = 1; j < cells.Length && j < languages.Length; j++)
                {
                    if (cells[j] != "")
                    {
                        texts[languages[j]] = cells[j];
                    }
                }
                if (cells[0] != "")
                {
                    GameManager.LocalizeText[cells[0]] = texts;
                }
            }
        }

        // Язык из сохранённых настроек, английский по умолчанию
        GameManager.Language = PlayerPrefs.GetString("Language", "en_US");
    }

    /// <summary>
    /// Кнопки языков главного меню. Надписи Localize сами следуют за языком.
    /// </summary>
    public void SetLanguage(string language)
    {
        GameManager.Language = language;
        PlayerPrefs.SetString("Language", language);
        PlayerPrefs.Save();
    }
}
