/*
 * Handles one player's interactions through trigger contact. After InputsManager reports a press
 * via Action, the next OnTriggerStay picks up an ingredient, drops it into a pot, takes the
 * finished beer, or serves it to a customer. Each interaction freezes movement for three seconds,
 * swaps the held model under itemHolder and sets the holding animation. The player carries either
 * one ingredient or one beer, kept in the ingredient and cerveza fields.
 */
using System;
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    [SerializeField]
    private Ingredient ingredient;
    private bool isHoldingItem;
    [SerializeField]
    private Cerveza cerveza;
    private bool action;
    private Animator anim;
    [SerializeField]
    GameObject cervezaPrefab;
    [SerializeField]
    Transform itemHolder;
    MovementController movementController;
    public ParticleSystem ColectParticle;
    GameObject heldItem;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        movementController = GetComponent<MovementController>();
        ingredient = Ingredient.NONE;
        isHoldingItem = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetIngredient(Ingredient _ingredient)
    {
        ingredient = _ingredient;
    }

    Ingredient GetIngredient()
    {
        return ingredient;
    }

    public void SetCerveza(Cerveza _cerveza)
    {
        cerveza = _cerveza;
    }

    Cerveza GetCerveza()
    {
        return cerveza;
    }

    private void OnTriggerStay(Collider other)
    {
        // Every branch needs movement to be enabled and then disables it, so at most one
        // interaction happens per press.
        if (action == true)
        {
            // An ingredient can only be picked up while no beer is carried. A newly picked
            // ingredient replaces the one already held.
            if (other.GetComponent<CollectIngredient>() != null && movementController.enabled && cerveza._ingredient1 == Ingredient.NONE)
            {
                if (heldItem != null)
                {
                    Destroy(heldItem);
                }
                this.SetIngredient(other.GetComponent<CollectIngredient>().GetIngredient());
                Debug.Log("Player collected " + ingredient.ToString());
                anim.SetTrigger("Interact");
                anim.SetBool("isHolding", true);
                movementController.enabled = false;
                HoldItem(other.GetComponent<CollectIngredient>().GetIngredientPrefab());
                Invoke("EnablePlayerMovement", 3);
            }

            // Placing needs a held ingredient, which is cleared once the pot takes it.
            if (other.GetComponent<SetIngredient>() != null && movementController.enabled && ingredient != Ingredient.NONE)
            {
                other.GetComponent<SetIngredient>().SetIngrediente(ingredient);
                Debug.Log("Player placed " + ingredient.ToString());
                ingredient = Ingredient.NONE;
                anim.SetTrigger("Interact");
                anim.SetBool("isHolding", false);
                movementController.enabled = false;
                Invoke("EnablePlayerMovement", 3);
                DestroyHeldItem();
            }

            // The && order matters: GetCerveza is only reached beside a CollectBeer while the
            // player is free to move. Each call plays the fill sound and sets the pot's ingredient
            // count back to zero, and ResetCazuela then empties its slots.
            if (other.GetComponent<CollectBeer>() != null && movementController.enabled && other.GetComponent<CollectBeer>().GetCerveza()._ingredient1 != Ingredient.NONE)
            {
                SetCerveza(other.GetComponent<CollectBeer>().GetCerveza());
                other.GetComponent<CollectBeer>().ResetCazuela();
                Debug.Log("Player collected cerveza de " + cerveza._ingredient1.ToString() + " " + cerveza._ingredient2.ToString() + " " + cerveza._ingredient3.ToString());
                movementController.enabled = false;
                anim.SetTrigger("Interact");
                anim.SetBool("isHolding", true);
                ingredient = Ingredient.NONE;
                DestroyHeldItem();
                HoldItem(cervezaPrefab);
                Invoke("EnablePlayerMovement", 3);
            }

            if (other.GetComponent<Client>() != null && movementController.enabled)
            {
                // Only a carried beer is served. It is cleared right after CheckBeer, which
                // receives its own copy.
                if (cerveza._ingredient1 != Ingredient.NONE || cerveza._ingredient2 != Ingredient.NONE || cerveza._ingredient3 != Ingredient.NONE)
                {
                    other.GetComponent<Client>().CheckBeer(cerveza);
                    cerveza._ingredient1 = Ingredient.NONE;
                    cerveza._ingredient2 = Ingredient.NONE;
                    cerveza._ingredient3 = Ingredient.NONE;
                    anim.SetTrigger("Interact");
                    anim.SetBool("isHolding", false);
                    movementController.enabled = false;
                    Invoke("EnablePlayerMovement", 3);
                    DestroyHeldItem();
                }
            }

        }
        // Clearing the flag here means the first trigger callback after a press uses it up.
        action = false;
        
    }

    public void Action(bool buttonActivated)
    {
        action = buttonActivated;
    }

    /// <summary>
    /// Runs three seconds after each interaction, through Invoke.
    /// </summary>
    void EnablePlayerMovement()
    {
        movementController.enabled = true;
        ColectParticle.Play();
    }

    void HoldItem(GameObject item)
    {
        heldItem = Instantiate(item, itemHolder);
    }

    void DestroyHeldItem()
    {
        Destroy(heldItem);
    }
}
