using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tip at a time: a new message replaces the one shown.
/// </summary>
public class NormalTipMessage
{
    private static GameObject tip;

    public static void ShowNormalTipMessage(string message, bool isError)
    {
        if (tip)
        {
            Object.Destroy(tip);
        }
        tip = new GameObject("NormalTipMessage", typeof(Text));
        tip.GetComponent<Text>().text = message;
    }
}
