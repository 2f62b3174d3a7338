/*
 * Lists five ingredients, then NONE (value 5), which marks an empty slot.
 */
using UnityEngine;

public enum Ingredient
{
    MALTA, SETA, PUERRO, BAMBU, CACTUS, NONE,
}
