/*
 * Drives a runtime tuning panel: button methods step the time scale, screen resolution, target
 * frame rate and quality level, and write the new value into fixed slots of textArray, namely 0,
 * 2, 4 and 8. The first instance persists across scenes and later copies destroy themselves. A
 * coroutine can refresh slot 8 with a raw battery reading every 10 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;

public class OptimizationAndConsumption : MonoBehaviour {

    public Text[] textArray;

    private static OptimizationAndConsumption istance;
    private Vector2[] resolutionArrayAndroid;
    private Vector2[] resolutionArrayApple;
    private int resolutionStep;

    private int timeScaleCoef = 1;

    private int actualTargetFrameRate = 30;

    // Use this for initialization
    void Awake () {

        resolutionArrayAndroid = new Vector2[]
        {
            new Vector2(1280, 720),
            new Vector2(1920, 1080),
            new Vector2(2560, 1440)
        };

        resolutionArrayApple = new Vector2[]
        {
            new Vector2(1024, 768),
            new Vector2(1536, 1152),
            new Vector2(2048, 1536)
        };

        // Index 1 is the middle 1920x1080 entry, which leaves one step each way.
        resolutionStep = 1;

        GetComponent<Canvas>().worldCamera = Camera.main;
        DontDestroyOnLoad(this.gameObject);
        if (istance == null)
        {
            istance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private IEnumerator updateBatteryCO()
    {
        while (true) { 
            textArray[8].text = GetBatteryLevel().ToString();
            yield return new WaitForSeconds(10f);
        }
    }

    /// <summary>
    /// The time scale is kept as a whole-number coefficient 1, 2, 3 and so on; TimescaleDown stops
    /// at 1, so this panel never sets it below normal speed.
    /// </summary>
    public void TimescaleUp()
    {
        timeScaleCoef++;
        Time.timeScale = timeScaleCoef;
        textArray[0].text = Time.timeScale.ToString();
    }

    public void TimescaleDown()
    {
        if (timeScaleCoef > 1)
        {
            timeScaleCoef--;
            Time.timeScale = timeScaleCoef;
            textArray[0].text = Time.timeScale.ToString();
        }
    }

    /// <summary>
    /// Steps through resolutionArrayAndroid, keeping the index within 0..2, and switches to
    /// fullscreen.
    /// </summary>
    public void ResolutionUp()
    {
        if (resolutionStep < resolutionArrayAndroid.Length - 1) { 
            resolutionStep++;
            Screen.SetResolution((int)resolutionArrayAndroid[resolutionStep].x, (int)resolutionArrayAndroid[resolutionStep].y, true);
            textArray[2].text = Screen.currentResolution.width + " / " + Screen.currentResolution.height;
        }

    }

    public void ResolutionDown()
    {
        if (resolutionStep > 0) { 
            resolutionStep--;
            Screen.SetResolution((int)resolutionArrayAndroid[resolutionStep].x, (int)resolutionArrayAndroid[resolutionStep].y, true);
            textArray[2].text = Screen.currentResolution.width + " / " + Screen.currentResolution.height;
        }
    }

    public void TargetFrameUp()
    {
        actualTargetFrameRate += 5;
        Application.targetFrameRate = actualTargetFrameRate;
        textArray[4].text = actualTargetFrameRate.ToString();
    }

    /// <summary>
    /// Lowers the rate by 5 only while the engine's current target is above 5: 10 becomes 5, and
    /// further presses do nothing.
    /// </summary>
    public void TargetFrameDown()
    {
        if(Application.targetFrameRate > 5)
        { 
            actualTargetFrameRate -= 5;
            Application.targetFrameRate = actualTargetFrameRate;
            textArray[4].text = actualTargetFrameRate.ToString();
        }
    }

    /// <summary>
    /// Raises the quality level and applies its costly changes at once, and sets masterTextureLimit
    /// to 0 for full-size textures; TextureDown uses 1, which halves texture resolution.
    /// </summary>
    public void TextureUp()
    {

        QualitySettings.IncreaseLevel(true);

        QualitySettings.masterTextureLimit = 0;
    }

    public void TextureDown()
    {

        QualitySettings.DecreaseLevel(true);

        QualitySettings.masterTextureLimit = 1;
    }
    
    /// <summary>
    /// Parses the integer in that Linux power_supply file. int.Parse accepts leading and trailing
    /// whitespace such as a newline, but a missing file or non-numeric text throws.
    /// </summary>
    private int GetBatteryLevel()
    {
        string path = @"/sys/class/power_supply/battery/current_now";
        string batteryNow = File.ReadAllText(path);
        return int.Parse(batteryNow);
    }
}
