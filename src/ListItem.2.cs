using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Base for items that fill themselves from a given Transform.
/// </summary>
public abstract class ListItem : MonoBehaviour  {
  public abstract void LoadItem(Transform item);
}
