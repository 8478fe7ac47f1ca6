/*
 * Sends the Escape key to whichever UI element registered most recently. Elements push themselves
 * with AddToStack and leave with RemoveFromStack. On Escape, Update takes the top entry and
 * presses its Button, else closes its ConsumeWindow, else activates its Activatable components.
 * The stack is cleared on every scene load.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackButtonController : MonoBehaviour
{
    public static BackButtonController instance;
    private float nextBackButtonTime;
    private Stack<GameObject> backBtnStack = new Stack<GameObject>();
    private float backButtonPressRate = 0.1f;

    void Awake()
    {
        // The first instance wins; a later copy destroys its whole GameObject.
        if (instance == null)
        { 
            instance = this;
        }
        if(instance != this)
        {
            Destroy(gameObject);   
        }
    }

    public void AddToStack(GameObject GO)
    {
        backBtnStack.Push(GO);
    }

    GameObject Peek()
    {
        if(backBtnStack.Count > 0)
        {
            return backBtnStack.Peek();
        }
        return null;
    }

    void OnLevelWasLoaded(int lvl)
    {
        backBtnStack.Clear();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && Time.unscaledTime > nextBackButtonTime)
        {
            // Unscaled time keeps the 0.1 s throttle working while timeScale is 0.
            nextBackButtonTime = Time.unscaledTime + backButtonPressRate;
            GameObject obj = Peek();

            if (obj != null)
            {
                Button btn = obj.GetComponent<Button>();

                if (btn != null)
                {
                    btn.Press();
                }
                else
                {
                    ConsumeWindow consumeWindow = obj.GetComponent<ConsumeWindow>();

                    if (consumeWindow != null)
                    {
                        consumeWindow.CloseWindow();
                    }
                    else
                    {
                        foreach (Activatable ac in obj.GetComponents<Activatable>())
                        {
                            ac.Activate();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An object disabled out of order is taken out from under the entries above it.
    /// </summary>
    public void RemoveFromStack(GameObject GO)
    {
        if(backBtnStack.Count > 0)
        {
            if (backBtnStack.Peek() == GO)
            {
                backBtnStack.Pop();     
            }
            else
            {
                // A Stack enumerates top first and its constructor pushes in list order, so the
                // list is reversed before rebuilding: C,B,A with B removed becomes A,C, and C is
                // back on top. If GO is absent, the order stays unchanged.
                List<GameObject> rest = new List<GameObject>(backBtnStack);
                rest.Remove(GO);
                rest.Reverse();
                backBtnStack = new Stack<GameObject>(rest);
            }
        }
    }
}
