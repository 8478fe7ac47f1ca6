/*
 * Drags a Transform with a touch or mouse press that must begin on this object's own 2D collider,
 * keeps it between optional MinPoint and MaxPoint markers, and lets it coast after release. Start
 * resolves the moved transform and its bounds. Each unpaused Update first runs TouchUpdate, which
 * turns cursor travel into diffX and diffY, then Inertia, which keeps decaying and applying those
 * same values once Release has set the inertia flag. With obj left empty, the slider moves its
 * grandparent ItemList and bounds vertical travel by that list's first and last items. While it
 * coasts, every pack under Levels is paused.
 */
using UnityEngine;

public class TransformSlider : MonoBehaviour
{
    #region Private members and methods
    private bool pressed, released;
    private Vector3 cursorPos, startPos;
    private bool paused, inertia, oldInertia;
    private float minX, maxX, minY, maxY, diffX, diffY;
    private bool isChild;
    private Transform firstChild, lastChild;

    private void Start()
    {
        // An unassigned obj switches to list mode: the grandparent is moved and its current items
        // give the end markers, so the ItemList must already hold at least one item here.
        if (!obj)
        {
            obj = transform.parent.parent;
            isChild = true;
            var childs = transform.parent.parent.GetComponent<ItemList>().GetCurrentObjs().ToArray();
            firstChild = childs[0];
            lastChild = childs[childs.Length - 1];
        }

        if (obj.transform.FindChild("MinPoint"))
        {
            // A marker with RelativePositioning is laid out first by calling its Start, so the
            // bound is read from its placed world position.
            if (obj.transform.FindChild("MinPoint").GetComponent<RelativePositioning>())
            {
                obj.transform.FindChild("MinPoint").GetComponent<RelativePositioning>().Start();
            }

            minX = obj.transform.FindChild("MinPoint").position.x;
            minY = obj.transform.FindChild("MinPoint").position.y;
        }
        else
        {
            // With no MinPoint the lower bound is effectively unlimited; int.MinValue keeps every
            // comparison true (int.MaxValue in list mode, whose end-item tests are turned round).
            minX = int.MinValue;
            minY = isChild ? int.MaxValue : int.MinValue;
        }
        if (obj.transform.FindChild("MaxPoint"))
        {
            if (obj.transform.FindChild("MaxPoint").GetComponent<RelativePositioning>())
            {
                obj.transform.FindChild("MaxPoint").GetComponent<RelativePositioning>().Start();
            }

            maxX = obj.transform.FindChild("MaxPoint").position.x;
            maxY = obj.transform.FindChild("MaxPoint").position.y;
        }
        else
        {
            maxX = int.MaxValue;
            maxY = isChild ? int.MinValue : int.MaxValue;
        }
    }

    private void Update()
    {
        // A paused slider skips input and coasting, but the inertia-change check below still runs.
        if (!paused)
        {
            TouchUpdate();
            Inertia();
        }
        // The levels are messaged only when inertia flips: coasting pauses them, stopping resumes
        // them.
        if (oldInertia != inertia)
        {
            if (inertia)
                PauseLevels();
            else
                UnPauseLevels();
            oldInertia = inertia;
        }
    }

    private void TouchUpdate()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (Input.touchCount > 0)
                {
                    // A drag starts only when the first contact hits this object. Later frames
                    // just track the finger through CheckTouch, whose result is ignored, so the
                    // drag continues after the finger leaves the collider.
                    if (!pressed)
                    {
                        if (CheckTouch(Input.GetTouch(0).position))
                        {
                            startPos = cursorPos;
                            pressed = true;
                            released = false;
                        }
                    }
                    else
                    {
                        CheckTouch(Input.GetTouch(0).position);
                    }
                }
                else
                {
                    // The released flag makes Release run once per lift rather than on every frame
                    // with no touches.
                    if (!released)
                    {
                        Release();
                        released = true;
                    }
                    pressed = false;
                }
                break;
            default:
                // With a mouse, a press starts a drag only on this object's collider, and any
                // button-up calls Release.
                if (Input.GetMouseButtonDown(0) && !pressed && CheckTouch(Input.mousePosition))
                {
                    startPos = cursorPos;
                    pressed = true;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    pressed = false;
                    Release();
                }
                if (pressed)
                    CheckTouch(Input.mousePosition);
                break;
        }

        if (pressed)
        {
            // A zero startPos is treated as unset and replaced by the cursor, which gives a zero
            // step on that frame.
            if (startPos == new Vector3(0, 0, 0))
                startPos = cursorPos;
            // Travel since startPos is scaled by speed as a percentage. For example, speed 50 and
            // a cursor move of 0.4 to the right give diffX 0.2, so obj moves by -0.2, against the
            // drag on x. The sign flip on y makes obj follow the drag vertically.
            diffX = (cursorPos.x - startPos.x) * (speed / 100);
            diffY = (cursorPos.y - startPos.y) * (speed / 100) * -1;
            if (lockX)
                diffX = 0;
            if (lockY)
                diffY = 0;

            //left-right
            if (obj.position.x + -diffX > minX)
            {
                if (obj.position.x + -diffX < maxX)
                {
                    // The step is applied only when the resulting x stays strictly between minX
                    // and maxX; a step that would cross a bound is dropped whole, not clamped.
                    obj.Translate(-diffX, 0, 0);
                }
            }
            if (!isChild)
            {
                if (obj.position.y + -diffY > minY)
                {
                    if (obj.position.y + -diffY < maxY)
                    {
                        obj.Translate(0, -diffY,0);
                    }
                }
            }

            if (isChild)
            {
                // In list mode the vertical step is dropped once it would lift the first item
                // above minY or drop the last item below maxY.
                if (firstChild.position.y + -diffY <= minY)
                {
                    if (lastChild.position.y + -diffY >= maxY)
                    {
                        obj.Translate(0, -diffY, 0);
                    }
                }
            }

            // With auto-slide on, startPos stays at the press point, so the step grows with
            // distance from it and the object keeps moving while the finger is held still. With it
            // off, startPos resets each frame and the step is only this frame's movement.
            if (!enableAutoSlide)
            {
                startPos = cursorPos;
            }
        }
        else
        {
            startPos = cursorPos;
        }
    }

    private void Inertia()
    {
        if (inertia)
        {
            // Each coasting frame multiplies diffX by inertness and diffY by half of it. With
            // inertness 0.9, a diffX of 0.2 becomes 0.18 then 0.162, while a diffY of 0.2 becomes
            // 0.09 then 0.0405.
            diffX += -diffX * (1 - inertness);
            diffY += -diffY * (1 - (inertness / 2));
            // Coasting ends when the step on an unlocked axis falls below its threshold, but this
            // frame's step is still applied below.
            if (!lockX)
            {
                if (Mathf.Abs(diffX) < 0.01)
                    inertia = false;
            }
            if (!lockY)
            {
                if (Mathf.Abs(diffY) < 0.00001)
                    inertia = false;
            }

            if (!lockX)
            {
                // Reaching either bound stops coasting and zeroes both steps, so the other axis
                // halts too.
                if (obj.transform.position.x + -diffX > minX)
                {
                    if (obj.transform.position.x + -diffX < maxX)
                    {
                        obj.transform.Translate(-diffX, 0, 0);
                    }
                    else
                    {
                        inertia = false;
                        diffX = 0;
                        diffY = 0;
                    }
                }
                else
                {
                    inertia = false;
                    diffX = 0;
                    diffY = 0;
                }
            }

            if (!lockY)
            {
                if (isChild)
                {
                    // List mode uses the same end-item test as dragging.
                    if (firstChild.position.y + -diffY <= minY)
                    {
                        if (lastChild.position.y + -diffY >= maxY)
                        {
                            obj.transform.Translate(0, -diffY, 0);
                        }
                        else
                        {
                            inertia = false;
                            diffX = 0;
                            diffY = 0;
                        }
                    }
                    else
                    {
                        inertia = false;
                        diffX = 0;
                        diffY = 0;
                    }
                }
                else
                {

                    if (obj.transform.position.y + -diffY > minY)
                    {
                        if (obj.transform.position.y + -diffY < maxY)
                        {
                            obj.transform.Translate(0, -diffY, 0);
                        }
                        else
                        {
                            inertia = false;
                            diffX = 0;
                            diffY = 0;
                        }
                    }
                    else
                    {
                        inertia = false;
                        diffX = 0;
                        diffY = 0;
                    }
                }
            }

        }
    }

    private void OnPause()
    {
        paused = true;
    }

    private void OnResume()
    {
        paused = false;
    }

    /// <summary>
    /// Converts the screen point to world space with the main camera and stores it in cursorPos on
    /// every call, hit or not. Returns true only when the collider Physics2D reports at that point
    /// is one of this object's own Collider2D components.
    /// </summary>
    private bool CheckTouch(Vector3 pos)
    {
        Vector3 cur = Camera.main.ScreenToWorldPoint(pos);
        cursorPos = cur;
        Vector2 vec2 = new Vector2(cur.x, cur.y);
        Collider2D c = Physics2D.OverlapPoint(vec2);
        foreach (var item in GetComponents<Collider2D>())
        {
            if (c == item)
            {
                return true;
            }
        }
        return false;
    }

    private void Release()
    {
        // With inertness 0 the object stops on release; any other value starts coasting from the
        // last drag step.
        if (inertness != 0)
            inertia = true;
    }

    private void PauseLevels()
    {
        // Sends OnPause to each pack, meaning every child of every child of Levels. Packs without
        // a handler are skipped, and a missing Levels object does nothing.
        var levels = GameObject.Find("Levels");
        if (levels)
        {
            foreach (Transform level in levels.transform)
            {
                foreach (Transform pack in level)
                {
                    pack.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private void UnPauseLevels()
    {
        var levels = GameObject.Find("Levels");
        if (levels)
        {
            foreach (Transform level in levels.transform)
            {
                foreach (Transform pack in level)
                {
                    pack.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
    #endregion

    #region Public members and methods
    public bool enableAutoSlide = true;
    public float speed;
    /// <summary>
    /// The moved transform; leave it empty for list mode.
    /// </summary>
    public Transform obj;
    public bool lockX, lockY;
    /// <summary>
    /// Per-frame decay factor for the x step, with y using half of it; 0 disables coasting.
    /// </summary>
    public float inertness;
    #endregion
}
