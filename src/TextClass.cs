using System;

/// <summary>
/// A tagged text of a shop item; key is a localization term under "Shop/", or for some tags a
/// plain value (a level number).
/// </summary>
[Serializable]
public class TextClass
{
    public string tag;
    public string key;
}
