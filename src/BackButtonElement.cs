/*
 * Registers its GameObject with BackButtonController: first elements push once in Start, others on
 * every enable, and every element is removed on disable.
 */
using UnityEngine;

public class BackButtonElement : MonoBehaviour
{
    public bool firstElement;

    void Start()
    {
        if(firstElement == true && BackButtonController.instance != null)
        {
            BackButtonController.instance.AddToStack(gameObject);          
        }
    }

    void OnEnable()
    {
        if(firstElement == false && BackButtonController.instance !=null)
        {
            BackButtonController.instance.AddToStack(gameObject);         
        }
    }

    void OnDisable()
    {
        if (BackButtonController.instance != null)
        {
            BackButtonController.instance.RemoveFromStack(gameObject);
        }
    }
}
