/*
 * Clears every PlayerPrefs key when started, also in the editor, then removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DeleteAllKeys : MonoBehaviour {
	
	void Start () {
		PlayerPrefs.DeleteAll();
		print ("All keys deleted");
		DestroyImmediate(this);
	}
}
