using UnityEngine;

/// <summary>
/// Spawns the carried object in the hand once the button counter reaches 9.
/// </summary>
public class PickUpObj : MonoBehaviour
{
    [SerializeField]
    GameObject colectObj;
    public GameObject hand;
    bool instantiated;
    public TmpMachacaButtons pickUps;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (pickUps.buttonPresed == 9)
        {
            // Counter is reset first so only one object spawns.
            pickUps.buttonPresed = 0;
            GameObject beer = Instantiate(colectObj, hand.transform.position, Quaternion.identity);
            beer.transform.SetParent(hand.transform);
        }
    }
}
