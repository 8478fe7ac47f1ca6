/*
 * Keeps a fixed pool of dialog windows and shows queued lines one at a time. Awake clones the
 * prototype instancesCount times into an idle stack. OnGetReplicaData pops a window, fills it and
 * queues it. Update shows only the front window, and once that window is flagged hidden, by its
 * own timer or by SkipCurrent, resets it and pushes it back; onAllDialogsShowed fires when that
 * hand-back empties the queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogWindowsController : MonoBehaviour
{  
    public GameObject dialogWindowPrototype; 

    public int instancesCount = 10;

    private Stack<DialogController> _clearWindows; 
    private Queue<DialogController> _activeWindows; 

    public Action onAllDialogsShowed;
     
    private void Awake()
    { 
        _clearWindows = new Stack<DialogController>();
        _activeWindows = new Queue<DialogController>(); 

        for (int i = 0; i < instancesCount; ++i)
        {
            GameObject dialog = Instantiate(dialogWindowPrototype);
            DialogController controller = dialog.GetComponent<DialogController>();
            dialog.transform.SetParent(transform);

            // SetParent keeps the world transform by default, so the prototype's local scale is
            // copied back onto the clone.
            dialog.GetComponent<RectTransform>().localScale = dialogWindowPrototype.GetComponent<RectTransform>().localScale; 

            dialog.GetComponent<RectTransform>().position = Vector3.zero;
            dialog.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            controller.ResetInstance();
            _clearWindows.Push(controller);
        }
    }

    private void OnGetReplicaData(ReplicaData data)
    {
        // Stack.Pop throws when every pooled window is already queued, so at most instancesCount
        // lines can wait at once.
        DialogController dialog = _clearWindows.Pop();
        dialog.ResetInstance();
        dialog.SetData(data.portrait, data.text, data.audioClip);
        _activeWindows.Enqueue(dialog);
    }

    private void Update()
    {
        if (_activeWindows.Count == 0) return;

        if (!_activeWindows.Peek().settings.isShowed)
        {
            _activeWindows.Peek().Show();
        }

        if (_activeWindows.Peek().settings.isHiden)
        {
            DialogController dialog = _activeWindows.Dequeue();
            dialog.ResetInstance();
            _clearWindows.Push(dialog);
            if (_activeWindows.Count == 0 && onAllDialogsShowed != null) onAllDialogsShowed();
        }
    }

    public void SkipCurrent()
    {
        if (_activeWindows.Count > 0) _activeWindows.Peek().settings.isHiden = true;
    }

    public void CloseAllActiveWindows()
    {
        while (_activeWindows.Count != 0)
        {
            DialogController dialog = _activeWindows.Dequeue();
            dialog.ResetInstance();
            _clearWindows.Push(dialog);
        }
    }
}
