using UnityEngine;

/// <summary>
/// Pour station that hands out the pot's beer.
/// </summary>
public class CollectBeer : MonoBehaviour
{
    [SerializeField]
    private SetIngredient cazuela;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Plays the fill sound on every call, including calls only made to test the contents.
    /// </summary>
    public Cerveza GetCerveza()
    {
        AudioManager.instance.Play("fill_beer");
        return cazuela.GetCerveza();
    }
    public void ResetCazuela()
    {
        cazuela.ResetCazuela();
    }
}
