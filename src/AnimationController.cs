/*
 * Sets exactly one of the Animator's idle, walk and run bools to match the requested type. While
 * locked, it returns early and leaves the bools as they were.
 */
using UnityEngine;

public enum AnimationType { idle, walk, run }

public class AnimationController : MonoBehaviour
{
    public bool locked;

    public void UpdateAnimation(AnimationType type)
    {
        if (locked)
        {
            return;
        }
        Animator animator = GetComponent<Animator>();
        animator.SetBool("idle", type == AnimationType.idle);
        animator.SetBool("walk", type == AnimationType.walk);
        animator.SetBool("run", type == AnimationType.run);
    }
}
