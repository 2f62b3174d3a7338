/*
 * Holds one beer as three ingredient slots; since it is a struct, each assignment copies it.
 */
using UnityEngine;

[System.Serializable]
public struct Cerveza
{
    public Ingredient _ingredient1;
    public Ingredient _ingredient2;
    public Ingredient _ingredient3;
}
