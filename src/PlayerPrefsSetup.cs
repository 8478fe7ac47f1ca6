/*
 * Seeds and overrides saved player preferences when the scene starts, then keeps an optional gold
 * label in sync every frame. Start can wipe all stored prefs, fills language and restore-potion
 * defaults only when they are absent, then writes each configured key/value pair over whatever is
 * stored. Other code can poll isStarted to learn when these writes are finished. Update reads the
 * "gold" float back each frame, so the label also shows changes made elsewhere.
 */
using UnityEngine;

public class PlayerPrefsSetup : MonoBehaviour {

    /// <summary>
    /// Applied in array order after the defaults, so a LangString entry replaces the detected
    /// language, and for duplicate keys the last entry wins.
    /// </summary>
    public KeyValue[] keyValues;
    private TextMesh goldText;
    private bool started;
    public bool deleteKeysOnStart;

    public void Start()
    {
        if (deleteKeysOnStart)
        {
            // Runs before the default checks, so with this flag set the defaults below are always
            // re-created.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        // Only a missing key gets the system-language default; for example, a German system stores
        // "en".
        if(!PlayerPrefs.HasKey("Language"))
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    PlayerPrefs.SetString("Language", "ru");
                    break;
                case SystemLanguage.Ukrainian:
                    PlayerPrefs.SetString("Language", "ua");
                    break;
                default:
                    PlayerPrefs.SetString("Language", "en");
                    break;
            }

        }
        // The locked flag is written only together with a missing count, so an existing count
        // leaves both values untouched.
        if (!PlayerPrefs.HasKey("RestorePotion.count"))
        {
            PlayerPrefs.SetInt("RestorePotion.count", 5);
            PlayerPrefs.SetInt("RestorePotion.locked", 0);
        }
        // Without a "gold" child, goldText stays null and Update does nothing.
        if (transform.FindChild("gold"))
            goldText = transform.FindChild("gold").GetComponent<TextMesh>();

        foreach(KeyValue keyValue in keyValues)
        {
            string key = string.Empty;

            switch(keyValue.key)
            {
                case Key.SimpleBowLevelInt:
                    key = "Simple bow.level";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.ArbalestLevelInt:
                    key = "Arbalest.level";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.KnivesLevelInt:
                    key = "ThrowingKnives.level";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.GoldFloat:
                    key = "gold";
                    SetFloatValue(key, keyValue.value);
                    break;
                case Key.SimpleBowLockedInt:
                    key = "Simple bow.locked";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.ArbalestLockedInt:
                    key = "Arbalest.locked";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.KnivesLockedInt:
                    key = "ThrowingKnives.locked";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.SoundInt:
                    key = "Sound";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.LangString:
                    key = "Language";
                    PlayerPrefs.SetString(key, keyValue.value);
                    break;
                case Key.RestorePotionCountInt:
                    key = "RestorePotion.count";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.ExplosionPotionCountInt:
                    key = "ExplosionPotion.count";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.OilPotionCountInt:
                    key = "OilPotion.count";
                    SetIntValue(key, keyValue.value);
                    break;
                case Key.FreezePotionCountInt:
                    key = "FreezePotion.count";
                    SetIntValue(key, keyValue.value);
                    break;
                // Energy goes to Energy.Value, not to prefs; if the text fails to parse, TryParse
                // sets energy to 0.
                case Key.EnergyFloat:
                    double energy = 0;
                    double.TryParse(keyValue.value, out energy);
                    Energy.Value = energy;
                    break;
                case Key.DontUseEnergyInt:
                    key = "DontUseEnergy";
                    SetIntValue(key, keyValue.value);
                    break;
            }
        }

        // Set last, so isStarted returns true only after every entry has been written.
        started = true;
    }

    public bool isStarted()
    {
        return started;
    }

    void Update () {
        if(goldText)
        {
            goldText.text = PlayerPrefs.GetFloat("gold").ToString();
        }
    }

    /// <summary>
    /// Any parse failure, such as null, empty, "abc" or an overflowing "3000000000", stores 0
    /// instead of stopping the loop in Start.
    /// </summary>
    private void SetIntValue(string key, string value)
    {
        int result;
        try
        {
            result = int.Parse(value);
        }
        catch (System.Exception)
        {
            result = 0;
        }

        PlayerPrefs.SetInt(key, result);
    }

    private void SetFloatValue(string key, string value)
    {
        float result;
        try
        {
            result = float.Parse(value);
        }
        catch (System.Exception)
        {
            result = 0f;
        }

        PlayerPrefs.SetFloat(key, result);
    }

}
