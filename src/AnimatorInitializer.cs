/*
 * Sets the Init trigger on this object's Animator each time the component is enabled.
 */
using UnityEngine;

public class AnimatorInitializer : MonoBehaviour {
    private void OnEnable() {
        GetComponent<Animator>().SetTrigger("Init");
    }
}
