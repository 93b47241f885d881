/*
 * Holds one world's list sprite, returning the Arabic variant when the Arabic language flag is set
 * and that sprite is assigned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/WorldItem/WorldItemInfo")]
public class WorldItemInfo : ScriptableObject
{
    [SerializeField] private Sprite itemSprite = default;

    [SerializeField] private Sprite arabicSprite = default;
    
    public Sprite ItemSprite => LanguageInfo.isArabicLanguage && arabicSprite && arabicSprite != null ? arabicSprite : itemSprite;

}
