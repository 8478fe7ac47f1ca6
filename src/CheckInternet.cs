/*
 * Tests connectivity by downloading the current platform's test address and reporting the result
 * to callbacks. CheckingInternet adds the caller's callback and restarts the request coroutine.
 * When the coroutine finishes, it appends a line to the DebugText log, stores the result, and
 * invokes and then clears all pending callbacks. Awake puts the most recently awakened instance in
 * the static field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class CheckInternet : MonoBehaviour 
{
    private const float CheckTimer = 5f;
		
	public static CheckInternet instance;

    private bool isconnectedToInternet = false;

    private Action<bool> AfterInternetChecked;

    private IEnumerator ping;

	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start ()
    {	

	}

    void OnDestroy()
    {
        StopCoroutine(PingConnectionAddress());
    }
	
    private void PingService()
    {
        StartCoroutine(PingConnectionAddress());
    }

    IEnumerator PingConnectionAddress()
    {
        WWW www = new WWW(Common.Platform.PlatformController.Instance.GetConnectionString());

        yield return www;

        // Any non-empty error string counts as disconnected.
        if (www.error == string.Empty || www.error == null)
        {
            DebugText.text += "Connected : " + www.url + "\n";            
            isconnectedToInternet = true;
        }
        else
        {
            DebugText.text += "Disconnected : " + www.url + "\n";            
            isconnectedToInternet = false;
        }

		if(AfterInternetChecked != null)
			AfterInternetChecked(isconnectedToInternet);
		// Clearing the callbacks after invoking them means each callback fires once, for the next
		// finished check only.
		AfterInternetChecked = null;
    }

    public void CheckingInternet( Action<bool> OnInternetChecked )
    {
        AfterInternetChecked += OnInternetChecked;
        // Only the previous request is stopped; its callbacks stay queued, so everything added
        // while it was pending receives the newest request's result.
        if (ping != null) StopCoroutine(ping);
        StartCoroutine(ping = PingConnectionAddress());
    }
}
