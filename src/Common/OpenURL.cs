/*
 * On activation, opens the configured url through Application.OpenURL.
 */
using UnityEngine;

namespace Common
{
	public class OpenURL : Activatable
	{          
	    public string url ;
	    // Use this for initialization
	    public override void Activate()
	    {
	        Application.OpenURL(url);
	    }

	}
}
