/*
 * Fills a pot's three ingredient slots in order and shows each one on its renderer. GetCerveza
 * sets the fill count back to zero but keeps the slots. ResetCazuela clears the slots and sprites
 * but keeps the count, so a full reset needs both calls, as PlayerInventory makes.
 */
using UnityEngine;

public class SetIngredient : MonoBehaviour
{
    private Cerveza cerveza;
    private Cerveza cervezaTmp;
    private int numeroIngredientes;
    public Sprite[] spriteArray;
    public SpriteRenderer firstRenderer;
    public SpriteRenderer secondRenderer;
    public SpriteRenderer thirdRenderer;

	// Start is called before the first frame update
	void Start()
	{
        // NONE must be set here, because the enum's default value 0 is MALTA.
        cerveza._ingredient1 = Ingredient.NONE;
        cerveza._ingredient2 = Ingredient.NONE;
        cerveza._ingredient3 = Ingredient.NONE;
    }

	// Update is called once per frame
	void Update()
    {
        
    }

    public void SetIngrediente(Ingredient _ingredient)
    {
        // NONE is ignored. Once three ingredients are in, any more are dropped until GetCerveza
        // sets the count back to zero.
        if(_ingredient != Ingredient.NONE)
        {
            if(numeroIngredientes == 0)
            {
                cerveza._ingredient1 = _ingredient;
                // The enum value is the index into spriteArray, so the array needs entries for at
                // least MALTA through CACTUS.
                firstRenderer.sprite = spriteArray[(int)_ingredient];
                numeroIngredientes++;
            }
            else if (numeroIngredientes == 1)
            {
                cerveza._ingredient2 = _ingredient;
                secondRenderer.sprite = spriteArray[(int)_ingredient];
                numeroIngredientes++;
            }
            else if (numeroIngredientes == 2)
            {
                cerveza._ingredient3 = _ingredient;
                thirdRenderer.sprite = spriteArray[(int)_ingredient];
                numeroIngredientes++;
            }
        }

        

    }

    public Cerveza GetCerveza()
    {
        
        numeroIngredientes = 0;
        return cerveza;
    }

    public void ResetCazuela()
    {
        firstRenderer.sprite = null;
        secondRenderer.sprite = null;
        thirdRenderer.sprite = null;
        cerveza._ingredient1 = Ingredient.NONE;
        cerveza._ingredient2 = Ingredient.NONE;
        cerveza._ingredient3 = Ingredient.NONE;
    }
}
