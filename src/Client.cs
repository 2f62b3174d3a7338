/*
 * Drives one customer. On Start it rolls a three-ingredient order, shows it on three sprite
 * renderers, and waits LifeTime seconds. When a player serves a beer through CheckBeer, the
 * customer scores it, plays a reaction and schedules Leave; running out of time does the same with
 * a penalty. Leave frees the customer's slot in ClientManager, found through the id given by
 * SetId.
 */
using UnityEngine;

public class Client : MonoBehaviour
{
    [SerializeField]
    private Cerveza beer;
    [SerializeField]
    private float LifeTime = 5f;
    private Cerveza _playerBeer;
    private Animator _animator;
    [SerializeField]
    private ParticleSystem puf;
    [SerializeField]
    private ClientManager _clientManager;
    private int id;
    public Sprite[] spriteArray;
    public SpriteRenderer spriteRendererFirst;
    public SpriteRenderer spriteRendererSecond;
    public SpriteRenderer spriteRendererThird;
    private float initTime;

    // Start is called before the first frame update
    void Start()
    {
        // The int overload excludes the max, so each slot gets a value from 0 to 5, NONE included.
        // spriteArray therefore needs an entry for each of these six values.
        Ingredient tmpIngredient = (Ingredient) Random.Range(0, 6);
        beer._ingredient1 = tmpIngredient;
        spriteRendererFirst.sprite = spriteArray[(int)tmpIngredient];

        tmpIngredient = (Ingredient)Random.Range(0, 6);
        beer._ingredient2 = tmpIngredient;
        spriteRendererSecond.sprite = spriteArray[(int)tmpIngredient];

        tmpIngredient = (Ingredient)Random.Range(0, 6);
        beer._ingredient3 = tmpIngredient;
        spriteRendererThird.sprite = spriteArray[(int)tmpIngredient];
        // An all-NONE order is rerolled in slot one with Range(0, 5), which yields 0 to 4 and so
        // can never be NONE.
        if (beer._ingredient1 == Ingredient.NONE && beer._ingredient2 == Ingredient.NONE && beer._ingredient3 == Ingredient.NONE)
        {
            beer._ingredient1 = (Ingredient)Random.Range(0, 5);
            spriteRendererFirst.sprite = spriteArray[(int)beer._ingredient1];
        }

        initTime = Time.time;
        _clientManager = GameObject.Find("ClientManager").GetComponent<ClientManager>();
        _animator = GetComponent<Animator>();
    }

    public void CheckBeer(Cerveza playerBeer)
    {
        initTime = Mathf.Infinity;
        // Each ordered ingredient only has to appear in some slot of the served beer; order and
        // counts are ignored. Example: an order of MALTA, MALTA, SETA is met by MALTA, SETA, NONE.
        // An order of MALTA, NONE, NONE fails against MALTA, SETA, PUERRO, because no served slot
        // is NONE.
        if (playerBeer._ingredient1 == beer._ingredient1 || playerBeer._ingredient2 == beer._ingredient1 || playerBeer._ingredient3 == beer._ingredient1)
        {
            if (playerBeer._ingredient1 == beer._ingredient2 || playerBeer._ingredient2 == beer._ingredient2 || playerBeer._ingredient3 == beer._ingredient2)
            {
                if (playerBeer._ingredient1 == beer._ingredient3 || playerBeer._ingredient2 == beer._ingredient3 || playerBeer._ingredient3 == beer._ingredient3)
                {
                    CorrectBeer();
                }
                else
                {
                    WrongBeer();
                }
            }             
            else
            {
                WrongBeer();
            }
        }
        else
        {
            WrongBeer();
        }
    }

    private void CorrectBeer()
    {
        Debug.Log("wena birra bro");
        puf.Play();
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.instance.Play("burp1");
        }
        else
        {
            AudioManager.instance.Play("burp2");
        }
        _animator.SetBool("drink", true);
        // Adds 100 to the score. A wrong beer subtracts 20 and a timeout subtracts 10.
        UIManager.instance.setPoints(100);
        // Leave runs three seconds later, which leaves time for the drink animation and the burp
        // before the object is destroyed.
        Invoke("Leave", 3f);
    }

    private void WrongBeer()
    {
        Debug.Log("ewwww birra mala");
        puf.Play();
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.instance.Play("ew_boy");
        }
        else
        {
            AudioManager.instance.Play("ew_girl");
        }
        Invoke("Leave", 3f);
        UIManager.instance.setPoints(-20);
    }

    public void SetId(int id)
    {
        this.id = id;
    }

    // Update is called once per frame
    void Update()
    {
        // Fires once and not after serving: initTime becomes Infinity so the condition stays false.
        if (Time.time >= (initTime + LifeTime))
        {
            Debug.Log("Musho tiempo me voi");
            puf.Play();
            transform.GetChild(3).gameObject.SetActive(false);
            UIManager.instance.setPoints(-10);
            Invoke("Leave", 3f);
            initTime = Mathf.Infinity;
        }
    }

    private void Leave()
    {
        // Clearing the slot and raising maxClients lets ClientManager spawn into this spawn point
        // again.
        _clientManager._clients[id] = null;
        _clientManager.maxClients++;
        Destroy(this.gameObject);
    }
}
