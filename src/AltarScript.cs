using UnityEngine;

/// <summary>
/// Скрипт алтаря с одной из "Жизненных" рун.
/// </summary>
public class AltarScript : MonoBehaviour
{
    
    // Тип алтаря
    public AltarType altarType;
    
    // Знак на алтаре
    public SpriteRenderer Sign;

    // Активирован ли алтарь
    [HideInInspector]
    public bool Active;

    // Выполняется при запуске объекта
    private void Start()
    {
        // Проверить, активирован ли алтарь
        if (Active == true)
        {
            // Active must be set before Start runs, since this check happens once; setting it
            // later does not light the altar.
            this.GetComponent<ParticleSystem>().Play();

            // Отметить алтарь и отключить его триггер
            Sign.color = Color.green;
            // Only the first trigger capsule is disabled; non-trigger colliders keep the altar
            // solid.
            foreach (CapsuleCollider c in this.GetComponents<CapsuleCollider>())
            {
                if (c.isTrigger == true)
                {
                    c.enabled = false;
                    return;
                }
            }
        }
    }
    
}
