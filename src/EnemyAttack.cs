/*
 * Each Fire call damages the player by damage until clipSize shots are fired. It then ignores
 * calls for reloadTime seconds, after which the shot count resets.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    public float damage = 10f;
    public int clipSize = 5;
    public float reloadTime = 2.5f;
    public bool reloading;

    private int shots;

    public void Fire(bool b)
    {
        if (reloading)
        {
            return;
        }
        InputControl.instance.GetComponent<FPSPlayer>().ApplyDamage(damage);
        shots++;
        // With clipSize 5, the fifth shot starts the reload, so the sixth call is ignored.
        if (shots >= clipSize)
        {
            reloading = true;
            Invoke("Reloaded", reloadTime);
        }
    }

    void Reloaded()
    {
        reloading = false;
        shots = 0;
    }
}
