// Stand-in for the FPS controller kit's FPSPlayer (outside code): only the members the game calls.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    public float maximumHitPoints = 100f;
    public bool dead;

    public void ApplyDamage(float damage)
    {
        if (dead)
        {
            return;
        }
        hitPoints -= damage;
        if (hitPoints <= 0f)
        {
            dead = true;
            if (!LevelControl.instance.locked)
            {
                LevelControl.instance.GameStatusChange(GameStatus.Failed);
            }
        }
    }
}
