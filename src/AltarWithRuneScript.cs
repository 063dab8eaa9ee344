using UnityEngine;

/// <summary>
/// Скрипт алтаря, на котором можно поместить руну, отыскав недостоющую.
/// </summary>
public class AltarWithRuneScript : MonoBehaviour
{
    // Номер добавленной руны
    [Range(0, 9)]
    public int RuneNum;
}
