/*
 * Plays the animator state named by animatorStr each time the object is enabled; the other
 * lifecycle overrides are empty.
 */
using UnityEngine;

public class PlayAnimator : OgreBehaviour {

    [SerializeField]
    Animator animator;

    [SerializeField]
    string animatorStr;

    public PlayAnimator()
    {

    }

    public void Awake()
    {

    }

    public override void Start()
    {

    }

    public override void EnableMore()
    {
        animator.Play(animatorStr);
    }

    public override void DisableMore()
    {

    }

    public override void Update()
    {

    }
}
