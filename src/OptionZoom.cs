/*
 * Each Next call moves the animator's Step parameter from 0 to 1 to 2; later calls do nothing.
 */
using UnityEngine;

public class OptionZoom : MonoBehaviour {
    [SerializeField]
    private Animator animator;
    private int curStep;

    public void Next() {
        if (curStep == 0) {
            curStep++;
            animator.SetInteger("Step", curStep);
        } else if (curStep == 1) {
            curStep++;
            animator.SetInteger("Step", curStep);
        }
    }
}
