using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the onClick target that a view's prefab sets on its Button: a click calls the
/// named public method of the target behaviour.
/// </summary>
public class ButtonTarget : MonoBehaviour
{
    public MonoBehaviour target;

    public string method;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, null));
    }
}
