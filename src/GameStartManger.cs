/*
 * Holds one static flag, sniperShowEnd, which StartScenceManager.StartNow sets.
 */
using UnityEngine;

public class GameStartManger : MonoBehaviour
{
    public static bool sniperShowEnd;
}
