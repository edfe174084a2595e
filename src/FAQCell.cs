/*
 * Fills one FAQ row from FAQData with the title, the id followed by a dot, and the body, and hides
 * the divider line on the last row. A null item leaves the cell unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
public class FAQCell : MonoBehaviour {

    public Text title;
    public Text numberTitle;
    public Text context;
    public GameObject line;

    public void RefreshCell(FAQData data,bool isLast)
    {
        if (data != null)
        {
            title.text = data.title;
            numberTitle.text = data.id.ToString() + ".";
            context.text = data.context;
            if(isLast)
            {
                line.SetActive(false);
            }
        }
    }
}
