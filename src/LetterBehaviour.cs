/*
 * Reads a one-character letter from the second underscore-separated part of the object's name,
 * e.g. "Letter_A" gives "A".
 */
using UnityEngine;

public class LetterBehaviour : ItemTrigger
{
    public string letter = "+";

    public override void SetupPrefab()
    {
        letter = gameObject.name.Split('_')[1];
        Shuffle_.Assert(letter.Length == 1, "letter length must be on letter!");
        base.SetupPrefab();
    }
}
