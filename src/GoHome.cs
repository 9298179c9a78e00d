/*
 * Drives the start scene's options. On load it resets the color and moshi preferences to blue and
 * bianjie, then shows the last and best length and score that Snake.Die stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoHome : MonoBehaviour
{
    public Text lastScore;
    public Text bestScore;
    private void Awake()
    {
        PlayerPrefs.SetString("color", "blue");
        PlayerPrefs.SetString("moshi", "bianjie");
        lastScore.text = "上次：长度"+PlayerPrefs.GetInt("lastl", 0) + "，得分" + PlayerPrefs.GetInt("lasts", 0);
        bestScore.text = "最好：长度" + PlayerPrefs.GetInt("bestl", 0) + "，得分" + PlayerPrefs.GetInt("bests", 0);
    }
    /// <summary>
    /// Toggle callbacks act only when a toggle turns on, so switching one off leaves the stored
    /// choice to whichever toggle turns on next.
    /// </summary>
    public void BlueSelect(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetString("color", "blue");
        }
    }
    public void YellowSelect(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetString("color", "yellow");
        }
    }
    public void ziyouSelect(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetString("moshi", "ziyou");
        }
    }
    public void bianjieSelect(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetString("moshi", "bianjie");
        }
    }
}
