/*
 * Each frame pins the child Animator's Loop state, layer 0, at normalized time testTime.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour {
    private Animator anim;
    public float testTime;
    // Use this for initialization
    void Start () {
        anim = GetComponentInChildren<Animator>();
    }
	
    private void Update()
    {
        anim.Play("Loop", 0, testTime);
    }

}
