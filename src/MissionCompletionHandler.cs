/*
 * Works in two stages each frame. Until the player is within reach it waits, then starts the end
 * scene once. After that it watches the running soldier and calls SoldierReached once the soldier
 * is within reach of the reach point.
 */
using UnityEngine;

public class MissionCompletionHandler : MonoBehaviour
{
    public static MissionCompletionHandler instance;

    public bool complete;
    public float reach = 3f;

    private bool soldierReached;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!complete)
        {
            if (Vector3.Distance(InputControl.instance.transform.position, transform.position) <= reach)
            {
                complete = true;
                GameEndSceneManager.instance.StartEndScene();
            }
        }
        else if (!soldierReached)
        {
            GameEndSceneManager end = GameEndSceneManager.instance;
            // The same reach serves both checks. With reach 3, the soldier must come within 3 of
            // the reach point.
            if (Vector3.Distance(end.runningSoldier.transform.position, end.reachPoint.position) <= reach)
            {
                soldierReached = true;
                end.SoldierReached();
            }
        }
    }
}
