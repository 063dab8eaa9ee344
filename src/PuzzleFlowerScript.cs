using UnityEngine;
using System.Collections;

/// <summary>
/// Скрипт цветка головоломки "Радуга".
/// </summary>
public class PuzzleFlowerScript : MonoBehaviour
{
    // Объект цветка
    public GameObject Blossom;
    
    // Позиция (0 = красный, 1 = оранжевый, 2 = жёлтый, 3 = зелёный, 4 = голубой, 5 = синий, 6 = фиолетовый)
    [Range(0, 6)]
    public int Position;

    // Цвет цветка
    public Color[] FlowerColor;

    // Предыдущая позиция
    [HideInInspector]
    public int OldPosition;



    // Действия при запуске сценария
    private void Start()
    {
        // Задать цвет цветку
        Blossom.GetComponent<SpriteRenderer>().color = FlowerColor[Position];
        // MainModule is a struct but writes pass through to the particle system.
        ParticleSystem.MainModule main = Blossom.GetComponent<ParticleSystem>().main;
        main.startColor = FlowerColor[Position];

        // Записать текущую позицию цветка
        OldPosition = Position;
    }


    /// <summary>
    /// Сменить цвет цветка.
    /// </summary>
    public void ChangeColor()
    {
        // Cycles 0..6; from 6 it wraps to 0.
        if (Position > 5)
        {
            Position = 0;
        }
        else
        {
            // A second call during a fade changes the target while OldPosition still holds the
            // start.
            Position++;
        }

        // Запустить смену цвета
        StartCoroutine(NewColor());
    }

    /// <summary>
    /// Плавное изменение цвета.
    /// </summary>
    private IEnumerator NewColor()
    {
        float currTime = 0f;
        float time = 0.8f;

        do
        {
            // Lerps from OldPosition, so the fade begins at the color before the change.
            Blossom.GetComponent<SpriteRenderer>().color = Color.Lerp(FlowerColor[OldPosition], FlowerColor[Position], (currTime / time));
            ParticleSystem.MainModule main = Blossom.GetComponent<ParticleSystem>().main;
            // Particles follow the same blend as the sprite.
            main.startColor = Color.Lerp(FlowerColor[OldPosition], FlowerColor[Position], (currTime / time));
            currTime += Time.deltaTime;
            yield return null;
        }
        while (currTime <= time);

        // Записать текущую позицию цветка
        OldPosition = Position;
    }
    
}
