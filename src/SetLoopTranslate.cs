/*
 * On activation, sets the speed of each listed object's LoopTranslate. For an object that has a
 * LoopBackground, the speed of the LoopTranslate on its copy is set as well.
 */
using UnityEngine;

public class SetLoopTranslate : Activatable
{
	public Transform[] objs;
	public float value;

	public override void Activate()
	{
		foreach (var obj in objs)
		{
			LoopTranslate loopTranslate = obj.GetComponent<LoopTranslate>();
			if (loopTranslate)
			{
				loopTranslate.speed = value;
			}

			LoopBackground loopBackground = obj.GetComponent<LoopBackground>();
			if (loopBackground)
			{
				// The copy's LoopTranslate is used without a check, so the copy must carry one.
				loopTranslate = loopBackground.copy.GetComponent<LoopTranslate>();
				loopTranslate.speed = value;
			}
		}
	}
}
