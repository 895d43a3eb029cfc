/*
 * A serializable cover spot: its parent, its safe and firing transforms, and whether it is
 * occupied.
 */
using UnityEngine;

[System.Serializable]
public class CoverPoint
{
    public Transform Parent;
    public Transform safePoint;
    public Transform firingPoint;
    public bool occupied;
}
