/*
 * Sets the Localization id to the lowercased part of the loaded scene name before "Level".
 */
using UnityEngine;

[RequireComponent(typeof(Localization))]
public class SetChapterLocalName : MonoBehaviour 
{
	void Awake () 
	{
		string sectionName;
		string[] strs = Application.loadedLevelName.Split(new string[]{"Level"}, System.StringSplitOptions.RemoveEmptyEntries);
        // Example: "Section2Level5" splits into ["Section2", "5"], giving "section2". A name that
        // yields fewer than two parts falls back to Section1.
        if (strs.Length < 2)
        {
            sectionName = "Section1";
        }
        else
        {
            sectionName = strs[0];
        }
		
		Localization loc = GetComponent<Localization>();
		if(loc)
		{
			loc.id = sectionName.ToLowerInvariant();
		}		
	}
}
