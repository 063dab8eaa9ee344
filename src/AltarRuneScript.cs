using UnityEngine;

/// <summary>
/// Скрипт алтаря, на котором объявляется рунный круг, где игрок будет искать недостоющие руны.
/// </summary>
public class AltarRuneScript : MonoBehaviour
{
    // Рунный алтарь
    public GameObject RuneAltar;
    

    // Знак зелёного квадрата
    public GameObject Sign;

    // Массив алтарей с рунами
    public AltarScript[] Altars;


    

    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
    }


    // Получить с алтаря руну
    public void GetRune()
    {
        // Убрать знак квадрата
        Sign.SetActive(false);

        // Отключить триггер таблички
        foreach (CapsuleCollider c in RuneAltar.GetComponents<CapsuleCollider>())
        {
            // Only the first trigger capsule is switched off; the return stops the search, so a
            // second trigger collider on the altar stays enabled.
            if (c.isTrigger == true)
            {
                c.enabled = false;
                return;
            }
        }
    }

    /// <summary>
    /// Исследование рунного алтаря.
    /// </summary>
    public void Search()
    {
        // Проверить алтари
        if (SearchAltar())
        {
            // Включить эелементы головоломки
            Controller.PuzzleElements = true;

            // Сообщить, что объект исследован
            RuneAltar.GetComponent<SearchObjectScript>().Searched = true;
            
            // Отобразить знак
            Sign.SetActive(true);

            // Включить триггер алтаря
            foreach (CapsuleCollider c in RuneAltar.GetComponents<CapsuleCollider>())
            {
                // Mirrors GetRune: the first trigger capsule is re-enabled and the loop exits, so
                // any later trigger capsule keeps its state.
                if (c.isTrigger == true)
                {
                    c.enabled = true;
                    return;
                }
            }
        }
    }



    /// <summary>
    /// Выполняет проверку алтарей: определяется, что все алтари с рунами активированы.
    /// </summary>
    private bool SearchAltar()
    {
        // Перебрать все алтари с рунами
        foreach (AltarScript a in Altars)
        {
            // Проверить, активирован ли алтарь
            if (a.Active == false)
            {
                // One inactive altar fails the whole check; an empty Altars array passes it, so
                // Search succeeds at once.
                return false;
            }
        }

        // Reached only when every altar in Altars has Active set.
        return true;
    }
}
