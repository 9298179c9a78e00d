/*
 * Spawns prefabs from icecreams at random positions under the object named creatFood. Update adds
 * frame time to a timer and spawns once the timer reaches three seconds while count is below five.
 * Snake decrements count when it eats one, and a spawn may also add a jiafen prefab that count
 * does not track.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatFood : MonoBehaviour
{
    private static CreatFood _instance;
    public static CreatFood Instance { get { return _instance; } }
    public GameObject[] icecreams;
    public int count;
    private float creatTime;
    public GameObject jiafen;
    private void Awake()
    {
        _instance = this;
    }
    private void Update()
    {
        if (count < 5 && creatTime >= 3)
        {
            CreatIcecream();
        }
        else
        {
            creatTime += Time.deltaTime;
        }
    }
    void CreatIcecream()
    {
        int index = Random.Range(0, icecreams.Length);
        float x = Random.Range(-4.5f, 8.6f);
        float y = Random.Range(-4.6f, 4.6f);
        Instantiate(icecreams[index], new Vector2(x, y), Quaternion.identity).transform.SetParent(GameObject.Find("creatFood").transform);
        count++;
        creatTime = 0;
        // Integer Range excludes 99, so indexj is 0–98, and 20 of those 99 values also spawn a
        // jiafen.
        int indexj = Random.Range(0, 99);
        Debug.Log(indexj);
        if (indexj < 20)
        {
            x = Random.Range(-4.5f, 8.6f);
            y = Random.Range(-4.6f, 4.6f);
            Instantiate(jiafen, new Vector2(x, y), Quaternion.identity).transform.SetParent(GameObject.Find("creatFood").transform);
        }
        
    }
}
