using UnityEngine;

/// <summary>
/// Ingredient source station: tells the player which ingredient it gives and which model to hold.
/// </summary>
public class CollectIngredient : MonoBehaviour
{
    [SerializeField]
    private Ingredient ingredient;
    [SerializeField]
    private GameObject ingredientPrefab;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Ingredient GetIngredient()
    {
        return ingredient;
    }

    public GameObject GetIngredientPrefab()
    {
        return ingredientPrefab;
    }
}
