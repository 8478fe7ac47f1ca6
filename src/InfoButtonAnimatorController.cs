/*
 * Fires the Animator's OnSignal trigger on refresh. If Start has not run yet, it runs first so
 * that the Animator is fetched.
 */
using UnityEngine;

public class InfoButtonAnimatorController : MonoBehaviour {
    Animator animator;
    bool started = false;

	// Use this for initialization
	void Start () {

        // The flag makes Start safe to reach twice, once from Unity and once from OnRefresh.
        if (started)
        {
            return;
        }


        started = true;
	    animator = GetComponent<Animator>();
	}

    void OnRefresh()
    {
        if (!started)
        {
            Start();
        }

        animator.SetTrigger("OnSignal");
    }

}
