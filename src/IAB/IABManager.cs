/*
 * Gives lazy static access to the scene's controller. The first read of Instance finds the object
 * tagged for the controller, takes its controller component and caches it, and throws if either
 * the object or the component is missing.
 */
using UnityEngine;
using System;

namespace IAB
{
    public class IABManager : MonoBehaviour
    {
        static private IABController _instance;

        static public IABController Instance
        {
            get
            {
                // Unity's overloaded equality makes a destroyed controller compare equal to null,
                // so the lookup runs again after one is destroyed.
                if (_instance == null)
                {
                    GameObject iabController = GameObject.FindWithTag("IABController");

                    if (iabController == null)
                    {
                        throw new Exception("Error !!! IAB Controller gameobject not found on scene !!!");
                    }

                    _instance = iabController.GetComponent<IABController>();

                    if (_instance == null)
                    {
                        throw new Exception("Error !!! IAB Controller component not found in gameobject !!!");
                    }

                    return _instance;
                }

                return _instance;
            }
        }
    }
}
