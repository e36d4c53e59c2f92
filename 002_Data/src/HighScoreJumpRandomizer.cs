/*
 * Picks a random jump variation each time the current animation reports completion.
 */
using UnityEngine;

public class HighScoreJumpRandomizer : MonoBehaviour {

    private Animator m_animator;
    void Start()
    {
        m_animator = GetComponent<Animator>();
    }

    public void AnimationComplete()
    {
        // The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2.
        int i = Random.Range(0, 3);
        m_animator.SetInteger("jumpVariation", i);
    }
}
