/*
 * Slides an object from callPoint to the world x-y origin with Uprise and back with Downfall,
 * optionally growing from zero scale and shrinking back, and starts a MoveAndFade fade alongside.
 * Each Update moves a fraction of the remaining distance and snaps when close. At the end of a
 * fall it can release paused or disabled objects and hide this one. Uprise and Downfall cancel
 * each other, so the latest call wins.
 */
using UnityEngine;

public class UpriseAnimation : MonoBehaviour
{
    public bool scale;
    public bool uprise;
    public bool downfall;
    public bool deactivateOnFall = true;
    public bool enablePauseObjs = true;
    public Vector3 callPoint;
    public float animationSpeed;
    public bool useConstDeltaTime;

    private Vector3 nullPoint, fullScale, nullScale;
    private MoveAndFade mfAnim;
    private const float constDeltaTime = 0.02f;

    private void Start()
    {
        mfAnim = GetComponent<MoveAndFade>();
        // The target keeps the object's own z, so only x and y return to the origin.
        nullPoint = new Vector3(0, 0, transform.position.z);
        fullScale = new Vector3(1, 1, 1);
        nullScale = new Vector3(0, 0, 1);
        if (!scale)
        {
            // Without scale, both scale targets equal the current scale, so the scale test at the
            // end passes at once.
            fullScale = nullScale = transform.localScale;
        }
    }

    private void Update()
    {
        if (uprise)
        {
            float tonext;
            if (useConstDeltaTime)
            {
                // PingPong with length 10 leaves steps under 10 unchanged. For example,
                // animationSpeed 5 gives 0.1, covering 10 percent of the remaining gap each frame,
                // and Lerp turns any step of 1 or more into a jump. The constant step ignores
                // frame time and Time.timeScale, so it still moves while time is stopped.
                tonext = Mathf.PingPong(constDeltaTime * animationSpeed, 10);
            }
            else
            {
                tonext = Mathf.PingPong(Time.deltaTime * animationSpeed, 10);
            }
            transform.position = Vector3.Lerp(transform.position, nullPoint, tonext);
            if (scale)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, fullScale, tonext);
            }
            // The rise is done once both position and scale are within 0.025 of their targets;
            // then both snap exactly.
            if (Vector3.Distance(transform.position, nullPoint) < 0.025f && Vector3.Distance(transform.localScale, fullScale) < 0.025f)
            {
                if (scale)
                {
                    transform.localScale = fullScale;
                }
                transform.position = nullPoint;
                uprise = false;
            }
        }
        if (downfall)
        {
            float tonext;
            if (useConstDeltaTime)
            {
                tonext = Mathf.PingPong(constDeltaTime * animationSpeed, 10);
            }
            else
            {
                tonext = Mathf.PingPong(Time.deltaTime * animationSpeed, 10);
            }
            transform.position = Vector3.Lerp(transform.position, callPoint, tonext);
            if (scale)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, nullScale, tonext);
            }
            if (Vector3.Distance(transform.position, callPoint) < 0.025f && Vector3.Distance(transform.localScale, nullScale) < 0.025f)
            {
                if (scale)
                {
                    transform.localScale = nullScale;
                }
                transform.position = callPoint;
                downfall = false;
                // PauseObjects is unpaused only when enablePauseObjs is set, DisableObjects is
                // re-enabled whenever present, and the object is hidden either way.
                if (deactivateOnFall)
                {
                    var script = gameObject.GetComponent<PauseObjects>();
                    if (script && enablePauseObjs)
                    {
                        script.UnPause();
                        gameObject.SetActive(false);
                    }
                    var dis = gameObject.GetComponent<DisableObjects>();
                    if (dis)
                    {
                        dis.Enable();
                        gameObject.SetActive(false);
                    }
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public void Uprise()
    {
        if (!uprise)
        {
            if (mfAnim)
            {
                mfAnim.SetTransparency(0);
                mfAnim.mode = MoveAndFade.Mode.In;
                mfAnim.isActivated = true;
            }
            // Child RelativePositioning components are laid out again before the rise starts.
            foreach (var item in GetComponentsInChildren<RelativePositioning>())
            {
                item.Start();
            }
            // A rise always restarts from callPoint, and a fall from nullPoint, whatever the
            // current position.
            transform.position = callPoint;
            if (scale)
            {
                transform.localScale = nullScale;
            }
            uprise = true;
            if (downfall)
            {
                downfall = false;
            }
        }
    }

    public void Downfall()
    {
        if (!downfall)
        {
            if (mfAnim)
            {
                mfAnim.SetTransparency(1);
                mfAnim.mode = MoveAndFade.Mode.Out;
                mfAnim.isActivated = true;
            }
            transform.position = nullPoint;
            if (scale)
            {
                transform.localScale = fullScale;
            }
            downfall = true;
            if (uprise)
            {
                uprise = false;
            }
        }
    }
}
