/*
 * Plays the named Animator state when the component is enabled, if auto is set, or whenever Play
 * is called.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]
public class AnimatorAutoLayer : MonoBehaviour 
{
    [SerializeField]
    string state;

    [SerializeField, HideInInspector]
    Animator animator;

    [SerializeField]
    bool auto = true;

    void OnEnable ()
    {
        // Fetched only when no reference was serialized.
        if(animator == null)
        {
            animator = gameObject.GetComponent<Animator>();
        }

        if(auto)
        {
            animator.Play(state);
        }
    }

    public void Play()
    {
        animator.Play(state);
    }
}
