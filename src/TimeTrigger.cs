using UnityEngine;

public class TimeTrigger : MonoBehaviour {

    public float time;
    private float _timer;

	// Use this for initialization
	void Start () {
        _timer = time;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // Inside FixedUpdate, deltaTime is the fixed step, so time is scaled game seconds.
        _timer -= Time.deltaTime;
        if(_timer <= 0)
        {
            var activatable = GetComponents<Activatable>();
            foreach(var a in activatable)
            {
                a.Activate();
            }
            // Destroys only this component, so the Activatables fire once and stay on the object.
            Destroy(this);
        }
    }
}
