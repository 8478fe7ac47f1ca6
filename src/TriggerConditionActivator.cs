/*
 * On Awake, once, sets a parameter on the Animator of this object (or, failing that, one under it)
 * when saved player preferences meet any listed condition. A condition holds when every key it
 * names exists in PlayerPrefs, whatever the stored value.
 */
using UnityEngine;

public class TriggerConditionActivator : MonoBehaviour
{
    public string parameterName;
    public AnimatorParameters parameterType;
    public int parameterValue;

    public Condition[] conditions;

    private Animator animator;


    // Use this for initialization
    private void Awake()
    {
        animator = GetAnimator();
        var conditionResult = GetConditionResult();
        if (conditionResult)
        {
            SetParameter();
        }
    }

    private Animator GetAnimator()
    {
        var res = GetComponent<Animator>();
        if (res) return res;

        res = GetComponentInChildren<Animator>();
        if (res) return res;

        return null;
    }

    private bool GetConditionResult()
    {
        var overallResult = true;
        // Conditions are OR'd and their keys AND'd, and the loop stops at the first condition
        // whose keys are all present. An empty conditions array, or a condition with no keys,
        // yields true.
        foreach (var condition in conditions)
        {
            overallResult = true;
            foreach (var item in condition.conditionComponents)
            {
                if (!PlayerPrefs.HasKey(item))
                {
                    overallResult = false;
                    break;
                }
            }
            if (overallResult)
                break;
        }
        return overallResult;
    }

    private void SetParameter()
    {
        switch (parameterType)
        {
            case AnimatorParameters.Bool:
                var val = true;
                // A parameterValue above zero maps to true; zero or less maps to false.
                if (parameterValue <= 0)
                    val = false;
                animator.SetBool(parameterName, val);
                break;
            case AnimatorParameters.Trigger:
                animator.SetTrigger(parameterName);
                break;
            case AnimatorParameters.Int:
                animator.SetInteger(parameterName, parameterValue);
                break;
            default:
                print("unsupported type");
                break;
        }
    }
}
