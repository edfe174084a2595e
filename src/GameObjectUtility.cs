using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameObjectUtility
{
    public static Font font = new Font("Arial");

    public static void GameObjectBindingButtonOnClick(GameObject parent, string childName, UnityAction action)
    {
        parent.transform.FindChild(childName).GetComponent<Button>().onClick.AddListener(action);
    }

    /// <summary>
    /// The art bundles do not ship with the game, so the image gets a blank sprite.
    /// </summary>
    public static void LoadImgTextures(Image image, string bundleName, string assetName, MonoBehaviour mono, bool setNativeSize)
    {
        image.sprite = new Sprite();
    }
}
