/*
 * Asset that exposes a serialized list of Level entries, alongside a constant count of 120.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/LevelList")]
public class LevelList : ScriptableObject
{
    public const int count = 120;
    [SerializeField]
    private List<Level> levels;
    public List<Level> Levels { get { return levels; } }
}
