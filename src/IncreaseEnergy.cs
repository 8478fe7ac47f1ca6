/*
 * Spends one saved energy container to set energy to a fixed value, then handles the consume
 * window. A paused window is resumed. Otherwise the window is deactivated, its pause is lifted and
 * the energy tooltip's background is enabled.
 */
using UnityEngine;

public class IncreaseEnergy : Activatable
{
    public ConsumeWindow consumeWnd;
    public Item energyContainerItem;

    bool paused = false;

    public override void Activate()
    {

        // Energy is set only when at least one container is saved; the window handling below runs
        // either way.
        if (CheckCount())
        {
            Energy.Value = 6;
            ReduceCount();
        }

        if (consumeWnd == null)
        {
            // Falls back to a window among the parents when none is assigned.
            consumeWnd = transform.GetComponentInParent<ConsumeWindow>();
        }

        if (consumeWnd)
        {

            if (consumeWnd.paused)
            {
                consumeWnd.gameObject.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
                paused = false;
            }
            else
            {
                consumeWnd.Deactivate();

                PauseObjects pause = consumeWnd.GetComponent<PauseObjects>();
                if (pause)
                {
                    pause.UnPause();
                }

                GameObject energyToolTip = GameObject.Find("EnergyTooltip");
                if (energyToolTip != null)
                {
                    EnableObject enableBackground = energyToolTip.GetComponentInChildren<EnableObject>();
                    if (enableBackground != null)
                    {
                        enableBackground.Activate();
                    }
                }

            }
        }
    }

    bool CheckCount()
    {
        int currentCount = 0;

        if (PlayerPrefs.HasKey(energyContainerItem.transform.name + ".count"))
        {
            currentCount = PlayerPrefs.GetInt(energyContainerItem.transform.name + ".count");
        }

        // A missing key reads as 0, meaning no containers.
        return currentCount > 0;
    }

    void ReduceCount()
    {
        // Runs only after CheckCount succeeds, so the stored count is at least 1 here.
        PlayerPrefs.SetInt(energyContainerItem.transform.name + ".count", PlayerPrefs.GetInt(energyContainerItem.transform.name + ".count") - 1);
    }
}
