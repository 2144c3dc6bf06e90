/*
 * Shows the jackpot entry panel: the rules text is filled from a serialized format string, and the
 * jackpot amount is printed with grouped digits.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using TMPro;

public class JackpotEntrance : View
{
    [SerializeField]
    private string _textRules;

    [SerializeField]
    private TextMeshProUGUI _rules;

    [SerializeField]
    private TextMeshProUGUI _jackpot;

    public void SetRules(int scoreToWin, int turnToWin)
    {
        // {0} gets the score as N0 in the current culture, so 10000 becomes 10,000 under en-US;
        // {1} gets the turn count.
        _rules.text = string.Format(_textRules, scoreToWin.ToString("N0"), turnToWin);
    }

    public void SetJackpot(double value)
    {
        _jackpot.text = value.ToString("N0");
    }
}
