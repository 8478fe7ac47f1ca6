// Stand-in for Unity's UnityEngine.HideInInspector: hides a field in the editor (it is still serialized).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
