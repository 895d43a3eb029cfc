/*
 * Turns the object about the vertical axis so its local back (-Z) faces the current target at the
 * object's own height, moving on to the next entry, with wrap-around, when the current one is
 * missing or destroyed.
 */
using UnityEngine;

/// <summary>
/// This will always make the object, face towards the player.
/// </summary>
public class LookAtTarget : MonoBehaviour
{

    public Transform[] target;

     int index = 0;


    void Update()
    {
       
        // A live target is kept; the index advances one step per frame only past missing ones.
        if ((target[index] == false))
        {
            index = (index + 1) % target.Length;
        }
        else
        {
            transform.rotation = Quaternion.FromToRotation(-Vector3.forward, (new Vector3(target[index].position.x,transform.position.y, target[index].position.z) - transform.position).normalized);
        }
        
    }

    void Awake()
    {
        // With no targets set, the Player-tagged object becomes the only target.
        if (target.Length <= 0)
        {
            target = new Transform[1];
            target[0] = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }
}
