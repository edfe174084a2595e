using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Strikes through the text of the Text on the same object.
/// </summary>
public class DeleteLine : MonoBehaviour
{
    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = string.Concat(text.text.Select(c => c + "\u0336"));
    }
}
