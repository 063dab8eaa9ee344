/*
 * Component carrying one inspector-set integer, NewName, and no behavior.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour
{
    public int NewName;
}
