/*
 * Keeps a single score holder. setPoints adds the given amount, which may be negative, and Update
 * writes the total into the TextMeshPro text on the object named Points every frame.
 */
using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [HideInInspector]
    public int points;
    GameObject pointsText;
    public static UIManager instance;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        pointsText = GameObject.Find("Points");
    }

    // Update is called once per frame
    void Update()
    {
        pointsText.GetComponent<TextMeshProUGUI>().text = "Points: " + points;
    }

    public void setPoints(int pointsadd)
    {
        points += pointsadd;
    }
}
