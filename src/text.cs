/*
 * Holds score and length as a singleton that Snake updates and reads, and draws the UI from them.
 * Awake applies the moshi preference, Update recolours the background and stage label by score,
 * and the button handlers pause or leave the game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class text : MonoBehaviour
{
    private static text _instance;
    public static text Instance { get { return _instance; } }
    public int length;
    public int score;
    public Text levelText;
    public Text lengthText;
    public Text scoreText;
    public Image BG;
    private Color color;
    public Image zanting;
    public Sprite[] sprites;
    public bool isPaues;
    public bool isBorder = true;
    private void Awake()
    {
        _instance = this;
        // ziyou turns off isBorder, so Snake wraps instead of dying, and disables an Image on or
        // under each direct child of BG.
        if(PlayerPrefs.GetString("moshi", "bianjie") == "ziyou")
        {
            isBorder = false;
            foreach (Transform child in BG.gameObject.transform)
            {
                child.gameObject.GetComponentInChildren<Image>().enabled = false;
            }
        }
    }
    private void Update()
    {
        // Thresholds are checked in order, e.g. a score of 500 fails the first two tests and
        // selects stage 3.
        if (score < 200)
        {
            levelText.text = "阶段1";
            ColorUtility.TryParseHtmlString("#FFFFFF", out color);
            BG.color = color;
        }
        else if(score < 500)
        {
            levelText.text = "阶段2";
            ColorUtility.TryParseHtmlString("#9EFF87", out color);
            BG.color = color;
        }
        else if (score < 800)
        {
            levelText.text = "阶段3";
            ColorUtility.TryParseHtmlString("#99FEFF", out color);
            BG.color = color;
        }
        else
        {
            levelText.text = "阶段4";
            ColorUtility.TryParseHtmlString("#FFA099", out color);
            BG.color = color;
        }
    }
    public void UpdateUI(int s = 10,int l = 1)
    {
        score += s;
        length += l;
        lengthText.text ="    长  度：\n" +length;
        scoreText.text = "    得  分：\n" +score;
    }
    public void Paues()
    {
        isPaues = !isPaues;
        if (isPaues)
        {
            // A timeScale of 0 halts Snake's InvokeRepeating moves and freezes CreatFood's
            // deltaTime-based timer.
            Time.timeScale = 0;
            zanting.sprite = sprites[1];
        }
        else
        {
            Time.timeScale = 1;
            zanting.sprite = sprites[0];
        }
    }
    public void OnClick()
    {
        // timeScale persists across scene loads, so it is reset here in case the game was paused.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
}
