/*
 * Moves the snake head one step at a time through InvokeRepeating and drags a list of body
 * segments behind it. Update only sets the direction and the step interval from keys; move applies
 * the step, then shifts each segment into its predecessor's old spot. Trigger contacts grow the
 * body and add score through the text singleton, end the game, or wrap the head. Die stores the
 * last and best results and reloads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Snake : MonoBehaviour
{
    private int x;
    private int y;
    private int lastX;
    private int lastY;
    private int speed = 30;
    private Vector3 headpos;
    public GameObject[] bodys;
    private int maxIndex = 1;
    private int minIndex;
    private int bodyIndex;
    private Transform canvas;
    private List<Transform> bodyTransform;
    private bool isDie;
    public GameObject DieBoom;

    public Sprite[] snakeImages;
    public AudioClip eatAudioClip;
    public AudioClip dieAudioClip;
    private void Awake()
    {
        Image snakeImage = this.gameObject.GetComponent<Image>();
        // The colour preference picks the head sprite and the body prefab range: blue uses bodys
        // 0–1, and any other value uses 2–3.
        if (PlayerPrefs.GetString("color", "blue") == "blue")
        {
            snakeImage.sprite = snakeImages[0];
            bodyIndex = minIndex = 0;
            maxIndex = 1;
        }
        else
        {
            snakeImage.sprite = snakeImages[1];
            bodyIndex = minIndex = 2;
            maxIndex = 3;
        }

        
    }
    private void Start()
    {
        InvokeRepeating("move", 0, 0.2f);
        x = 0;
        // The snake starts moving up, and lastY is set too, so a first S press counts as a
        // reversal and is refused.
        lastY = y = speed;
        headpos = new Vector3();
        canvas = GameObject.Find("Canvas").transform;
        bodyTransform = new List<Transform>();
    }
    private void Update()
    {
        if (isDie)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Space) && !text.Instance.isPaues)
        {
            // Restarting with zero delay makes a move happen at once, so holding Space shortens
            // the interval to 0.15s and releasing it restores 0.2s.
            CancelInvoke();
            InvokeRepeating("move", 0, 0.15f);
        }
        if (Input.GetKeyUp(KeyCode.Space) && !text.Instance.isPaues)
        {
            CancelInvoke();
            InvokeRepeating("move", 0, 0.2f);
        }
       
        // Reversal is refused by comparing with the last step taken, e.g. W is ignored while lastY
        // == -speed.
        if (Input.GetKeyDown(KeyCode.W) && lastY != -speed && !text.Instance.isPaues)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            x = 0;
            y = speed;
            
        }
        if (Input.GetKeyDown(KeyCode.A) && lastX != speed && !text.Instance.isPaues)
        {
            transform.rotation = Quaternion.Euler(0, 0, 90);
            x = -speed;
            y = 0;
        }
        // The checks use the last executed step, not x and y, so pressing A then S within one tick
        // while moving up still refuses S.
        if (Input.GetKeyDown(KeyCode.S) && lastY != speed && !text.Instance.isPaues)
        {
            transform.rotation = Quaternion.Euler(0, 0, 180);
            x = 0;
            y = -speed;
        }
        if (Input.GetKeyDown(KeyCode.D) && lastX != -speed && !text.Instance.isPaues)
        {
            transform.rotation = Quaternion.Euler(0, 0, -90);
            x = speed;
            y = 0;
        }
    }
    void move()
    {
        lastX = x;
        lastY = y;
        headpos = this.gameObject.transform.localPosition;
        this.gameObject.transform.localPosition = new Vector3(headpos.x + x, headpos.y + y, headpos.z);
        if (bodyTransform.Count >0)
        {
            // Walking from the tail forward lets each segment copy its predecessor's position
            // before that predecessor moves; segment 0 then takes the head's old position.
            for (int i = bodyTransform.Count - 2; i >= 0; i--)
            {
                bodyTransform[i + 1].localPosition = bodyTransform[i].localPosition;
            }
            bodyTransform[0].localPosition = headpos;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "food")
        {
            Destroy(collision.gameObject);
            CreatFood.Instance.count--;
            text.Instance.UpdateUI();
            addBody();
        }
        else if (collision.tag == "jiangli")
        {
            Destroy(collision.gameObject);
            // Integer Range excludes 91, so a jiangli adds 40–90 score and, through the default,
            // one length.
            text.Instance.UpdateUI(Random.Range(40,91));
            addBody();
        }
        else if (collision.tag == "body")
        {
            Die();
        }
        else if (text.Instance.isBorder)
        {
            Die();
        }
        else
        {
            string name = collision.gameObject.name;
            switch (name)
            {
                // Each case mirrors one coordinate and offsets it, e.g. a head at y = 300 touching
                // up moves to y = -270.
                case "up":
                    headpos = this.gameObject.transform.localPosition;
                    this.gameObject.transform.localPosition = new Vector3(headpos.x, -headpos.y + 30, headpos.z);break;
                case "down":
                    headpos = this.gameObject.transform.localPosition;
                    this.gameObject.transform.localPosition = new Vector3(headpos.x, -headpos.y - 30, headpos.z);break;
                case "left":
                    headpos = this.gameObject.transform.localPosition;
                    this.gameObject.transform.localPosition = new Vector3(-headpos.x + 270, headpos.y, headpos.z);break;
                case "right":
                    headpos = this.gameObject.transform.localPosition;
                    this.gameObject.transform.localPosition = new Vector3(-headpos.x + 330, headpos.y, headpos.z);break;

            }
        }
            
    }
    void addBody()
    {
        AudioSource.PlayClipAtPoint(eatAudioClip, Vector3.zero);
        GameObject body = Instantiate(bodys[bodyIndex]);
        body.transform.SetParent(canvas, false);
        // New segments start far off the canvas, and the next move pulls the newest one onto the
        // previous tail's position.
        body.transform.localPosition = new Vector3(2000, 2000, 0);
        bodyTransform.Add(body.transform);
        // Sprites cycle between minIndex and maxIndex, giving two alternating body images per colour.
        bodyIndex++;
        if (bodyIndex > maxIndex)
        {
            bodyIndex = minIndex;
        }
    }
    void Die()
    {
        AudioSource.PlayClipAtPoint(dieAudioClip, Vector3.zero, 200f);
        CancelInvoke();
        isDie = true;
        Instantiate(DieBoom);
        PlayerPrefs.SetInt("lasts", text.Instance.score);
        PlayerPrefs.SetInt("lastl", text.Instance.length);
        // Best values change only on a strictly higher score, and bestl is saved with it, so a
        // longer snake with an equal score keeps the old record.
        if (PlayerPrefs.GetInt("bests", 0) < text.Instance.score)
        {
            PlayerPrefs.SetInt("bests", text.Instance.score);
            PlayerPrefs.SetInt("bestl", text.Instance.length);
        }
        StartCoroutine(GameOver(2));
    }
    IEnumerator GameOver(float t)
    {
        yield return new WaitForSeconds(t);
        SceneManager.LoadScene(1);
    }
}
