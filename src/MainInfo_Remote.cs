/// <summary>
/// Serializable remote payload of level thresholds, limits, a shop type and shop-button and low-gem
/// flags.
/// </summary>
[System.Serializable]
public class MainInfo_Remote
{
    public int specialStartLevel;
    public int specialAppOpen;
    public int earlyLimit_RD;
    public int earlyLimit_SC;
    public int shopType;
    public bool shopButtonParticle;
    public bool shopButtonMark;
    public bool lowGemSpecial;
}
