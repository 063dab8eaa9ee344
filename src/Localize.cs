using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Скрипт для локализации текста.
/// Localize - необходимо добавить на надписи, которые должны быть на английском и русском языках.
/// </summary>
[RequireComponent(typeof(Text))]
public class Localize : MonoBehaviour {

	/// <summary>
	/// Приставка к надписи.
	/// </summary>
	public string prefix = "";
	/// <summary>
	/// Похвостка к надписи.
	/// </summary>
	public string postfix = "";
	/// <summary>
	/// Ключ локализации, по которому ищется текст.
	/// </summary>
	public string LocalizeKey;
	public TextStyle textStyle;

	/// <summary>
	/// Stays null until SetLanguage runs, so an earlier SetText call returns without touching the
	/// text.
	/// </summary>
	string lang;
	Text LocalizeText;
	Font _font;
	int _fontSize;


	void Awake()
	{
		LocalizeText = GetComponent<Text>();
		// The key is upper-cased here and in SetLocalizationKey, so dictionary keys must be upper
		// case.
		LocalizeKey = LocalizeKey.ToUpper();
		// The editor font and size are kept so that leaving kr_KR restores them and the +5 is
		// never added twice.
		_font = LocalizeText.font;
		_fontSize = LocalizeText.fontSize;
	}

	void Start()
	{
		SetLanguage();
	}

	void OnEnable()
	{
		if (lang != GameManager.Language)
		{
			SetLanguage();
		}
	}

	/// <summary>
	/// Polls the language every frame, so a change shows up on the next frame.
	/// </summary>
	void Update()
	{
		if (lang != GameManager.Language)
		{
			SetLanguage();
		}
	}

	void SetLanguage()
	{
		lang = GameManager.Language;
		//Установка новых настроек
		if (lang == "kr_KR")
		{
			// Requires LangSystem.Fonts to hold at least two entries.
			LocalizeText.font = GameManager.CanvasGame.GetMainMenu().GetComponent<LangSystem>().Fonts[1];
			LocalizeText.fontSize = _fontSize + 5;
		}
		else
		{
			LocalizeText.font = _font;
			LocalizeText.fontSize = _fontSize;
		}
		SetText();
	}

	public void SetLocalizationKey(string key)
	{
		if (LocalizeKey == key.ToUpper())
		{
			return;
		}
		LocalizeKey = key.ToUpper();
		SetText();
	}

	public void SetText()
	{
		// Проверка инициализации локализации
		if (string.IsNullOrEmpty(lang)) { return; }
		// Проверка наличия ключа для перевода
		if (string.IsNullOrEmpty(LocalizeKey))
		{
			Debug.LogError(LocalizeKey + " ключ локализации пуст");
			return;
		}
		// Проверка, что такой ключ есть в словаре
		if (!GameManager.LocalizeText.ContainsKey(LocalizeKey))
		{
			Debug.LogError("В словаре нет ключа " + LocalizeKey);
			return;
		}
		// Проверка, что словарь содержит перевод ключа на текущий язык
		string tmp_lang = lang;
		// Falls back to en_US. If the key has no en_US entry either, the lookup below throws.
		if (!GameManager.LocalizeText[LocalizeKey].ContainsKey(lang))
		{
			Debug.LogError("Для ключа локализации " + LocalizeKey + " нет перевода для языка " + lang);
			// Загружаем перевод на английском языке, чтобы не было пустой строки
			tmp_lang = "en_US";
		}

		// Установка текста
		switch (textStyle)
		{
		case TextStyle.Upper:
			LocalizeText.text = prefix + GameManager.LocalizeText[LocalizeKey][tmp_lang].ToUpper() + postfix;
			break;
		case TextStyle.Lower:
			LocalizeText.text = prefix + GameManager.LocalizeText[LocalizeKey][tmp_lang].ToLower() + postfix;
			break;
		default:
			LocalizeText.text = prefix + GameManager.LocalizeText[LocalizeKey][tmp_lang] + postfix;
			break;
		}
	}
}
