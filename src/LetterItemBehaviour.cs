/*
 * Single-trigger letter pickup: reports the letter of its child LetterBehaviour to the HUD and
 * returns null, adding no effect component.
 */
using UnityEngine;

public class LetterItemBehaviour : ItemBehaviour
{
    LetterItemBehaviour()
    {
        triggerOnce = true;
    }

    public override AItemEffect StartItemEffect(GameObject parent)
    {
        string letter = gameObject.GetComponentInChildren<LetterBehaviour>().letter;

        IngameHUD.instance.OnLetterCollected(letter);

        return null;
    }
}
