using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A box with a title, a text and its buttons; a button calls the callback with its index and closes the box.
/// </summary>
public class ConfirmationBox : MonoBehaviour
{
    public delegate void TouchBoxButton(string tag, ButtonIndex index);

    private string boxTag;

    private TouchBoxButton callback;

    public void Init(string text, string title, string boxTag, TouchBoxButton callback)
    {
        this.boxTag = boxTag;
        this.callback = callback;
        AddText("Title", title);
        AddText("Content", text);
    }

    public void AddButton(string name, string label, ButtonIndex index)
    {
        Text text = AddText(name, label);
        text.gameObject.AddComponent<Button>().onClick.AddListener(() => Touch(index));
    }

    private Text AddText(string name, string value)
    {
        GameObject obj = new GameObject(name, typeof(Text));
        obj.transform.SetParent(transform, false);
        Text text = obj.GetComponent<Text>();
        text.text = value;
        return text;
    }

    private void Touch(ButtonIndex index)
    {
        MonoBehaviorSingleton<PopupsManager>.Instance.Remove(gameObject);
        callback(boxTag, index);
    }
}
