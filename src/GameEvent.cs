/*
 * Abstract component base; each subclass supplies a parameterless MakeEvent action.
 */
using UnityEngine;

public abstract class GameEvent : MonoBehaviour
{
    public abstract void MakeEvent();
}
