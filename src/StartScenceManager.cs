/*
 * Registers the static instance on Awake; StartNow sets GameStartManger.sniperShowEnd to true.
 */
using UnityEngine;

public class StartScenceManager : MonoBehaviour
{
    public static StartScenceManager instance;

    void Awake()
    {
        instance = this;
    }

    public void StartNow()
    {
        GameStartManger.sniperShowEnd = true;
    }
}
