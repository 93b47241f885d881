/*
 * Fills a pooled combo popup with the combo count, a localized term picked by that count, and a
 * "+coins" label, then shows or hides its game object.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class ComboEffect : PooledMonobehaviour {
  [SerializeField]
  private TextMeshProUGUI      comboCountText  = null;
  [SerializeField]
  private TextMeshProUGUI      coinText        = null;
  [SerializeField]
  private LocalizedString[]    comboCountTextFonts = null;
  [SerializeField]
  private Localize             i2Localize = null;

  public void Show(int comboCount, int coinCount) {
    comboCountText.text = comboCount.ToString();
    // The combo count must be at least 3, since a count of 3 picks entry 0 and 5 picks entry 2;
    // the current term is kept and only the second term changes.
    i2Localize.SetTerm(i2Localize.Term, comboCountTextFonts[comboCount - 3].mTerm);
    coinText.text       = "+" + coinCount.ToString();

    // The object is activated only after all its text is set.
    gameObject.SetActive(true);
  }

  public void Hide() {
    gameObject.SetActive(false);
  }
} // public class ComboEffect : PooledMonobehaviour
