/*
 * Returns sprites by index; the two currency arrays are indexed by the CurrencyType's integer
 * value, so their order must follow the enum, and an index past an array's end throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = ("MainMenu/CurrencySpriteProvider"))]
public class CurrencySpriteProvider : ScriptableObject
{
    [SerializeField] private Sprite[] currenciesSprites;
    [SerializeField] private Sprite[] currenciesHQSprites;
    [SerializeField] private Sprite[] gemSprites;
    [SerializeField] private Sprite[] coinSprites;

    public Sprite GetCurrencySprite(CurrencyType type) => currenciesSprites[(int)type];
    public Sprite GetCurrencyHQSprite(CurrencyType type) => currenciesHQSprites[(int)type];
    public Sprite GetGemCurrencySprite(int index) => gemSprites[index];
    public Sprite GetCoinCurrencySprite(int index) => coinSprites[index];
}
