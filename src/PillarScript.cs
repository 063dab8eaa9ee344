using UnityEngine;

/// <summary>
/// Скрипт колонны, на которой будет располагаться животное.
/// </summary>
public class PillarScript : MonoBehaviour
{
    // Позиция колонны
    [Range(1, 4)]
    public int Position;



    // Выполняется в момент пробуждения сценарного экземпляра
    private void Awake()
    {
        // Установить позицию колонны
        switch (Position)
        {
            // Positions are symmetric: 1 and 4 at x ±20.05, 2 and 3 at x ±6.7.
            case 1:
                transform.localPosition = new Vector3(-20.05f, 0.15f, 0.5f);
                break;

            case 2:
                transform.localPosition = new Vector3(-6.7f, 0.15f, 0.5f);
                break;

            case 3:
                transform.localPosition = new Vector3(6.7f, 0.15f, 0.5f);
                break;

            // Any Position outside 1..4 keeps the placement from the scene.
            case 4:
                transform.localPosition = new Vector3(20.05f, 0.15f, 0.5f);
                break;
        }
    }
    
}
