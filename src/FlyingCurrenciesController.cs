/*
 * Spawns sprite objects that fly from a start position to the UI element matching each currency
 * type, in bursts run as coroutines on this component. FlyOne and FlyMany start a burst of 1 or 10
 * objects, and FlyList sequences bursts for several currencies with a pause after each. Each
 * object takes its sprite from the CurrencySpriteProvider and its target from GetTargetTransform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//When you're collecting currencies, let thems fly up towards their aim UI. For example; gold will fly up towards the gold bar.  

public class FlyingCurrenciesController : MonoBehaviour
{

    [SerializeField] Transform gemBarTransform;
    [SerializeField] Transform coinBarTransform;
    [SerializeField] Transform energyBarTransform;

    [SerializeField] Transform cupcakeButtonTransform;
    [SerializeField] Transform shopButtonTransform;

    [SerializeField] FlyingObject flyingObjectPrefab;

    [SerializeField] CurrencySpriteProvider currencySpriteProvider;

    /// <summary>
    /// Set in Awake with no check, so if more than one instance exists, callers reach whichever one
    /// woke last.
    /// </summary>
    public static FlyingCurrenciesController Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
    }

    public void FlyOne(CurrencyType type, Vector3 startPosition)
    {
        StartCoroutine(FlyCoroutine(type, startPosition, 1));

    }

    public void FlyMany(CurrencyType type, Vector3 startPosition)
    {
        StartCoroutine(FlyCoroutine(type, startPosition, 10));
    }

    public void FlyList(List<CurrencyType> types, Vector3 startPosition)
    {

        StartCoroutine(FlyListCoroutine(types, startPosition));
    }

    IEnumerator FlyCoroutine(CurrencyType type, Vector3 startPosition, int count)
    {
        // One wait object is reused for the whole loop, so ten objects spawn about 0.03 s apart
        // and span roughly 0.3 s.
        WaitForSeconds waitForSeconds = new WaitForSeconds(0.03f);

        for (int i = 0; i < count; i++)
        {
            var flyingSprite = currencySpriteProvider.GetCurrencySprite(type);
            FlyingObject flyingObject = flyingObjectPrefab.Create(transform, startPosition, GetTargetTransform(type), null);
            flyingObject.GetComponent<Image>().sprite = flyingSprite;
            yield return waitForSeconds;
        }

    }

    IEnumerator FlyListCoroutine(List<CurrencyType> types, Vector3 startPosition)
    {
        WaitForSeconds waitForSeconds = new WaitForSeconds(0.4f);
        WaitForSeconds waitForMoreSeconds = new WaitForSeconds(0.7f);

        // For a list of Gem then Energy, a 10-object Gem burst starts, 0.7 s pass, then one Energy
        // object starts, followed by 0.4 s. An empty list spawns nothing.
        for (int i = 0; i < types.Count; i++)
        {

            //if currency is gem or gold, fly more objects. 
            if (types[i] == CurrencyType.Gem || types[i] == CurrencyType.Coin)
            {
                FlyMany(types[i], startPosition);
                yield return waitForMoreSeconds;
            }
            else
            {
                FlyOne(types[i], startPosition);
                yield return waitForSeconds;
            }
        }

    }

    //Depending on the currency and reward type, get the target transform. 
    Transform GetTargetTransform(CurrencyType type)
    {

        // Gem, Coin and Energy go to their bars and Cupcake goes to its button; any other type
        // falls through to the shop button.
        if (type == CurrencyType.Gem)
            return gemBarTransform;
        else if (type == CurrencyType.Coin)
            return coinBarTransform;
        else if (type == CurrencyType.Energy)
            return energyBarTransform;
        else if (type == CurrencyType.Cupcake)
            return cupcakeButtonTransform;
        else
            return shopButtonTransform;
    }
}
