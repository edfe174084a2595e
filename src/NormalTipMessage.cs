using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tip at a time: a new message replaces the one shown.
/// </summary>
public class NormalTipMessage
{
    private static Text tip;

    public static void ShowNormalTipMessage(string message, bool isError)
    {
        if (!tip)
        {
            tip = new GameObject("NormalTipMessage", typeof(Text)).GetComponent<Text>();
        }
        tip.text = message;
    }
}
