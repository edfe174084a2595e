/*
 * Wires the close button to the window's close handler when the view starts, then builds an empty
 * rule text object inside the view.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 充值窗口
/// </summary>
public class AssetTransferView : BaseView {

    public Button closeBtn;
    public Button okBtn;
    public Button transferBtn;
    public Text[] rules;

    protected override void Init()
    {
        closeBtn.onClick.AddListener(CloseWindow);
        ShowRule();
    }

    protected override void CloseWindow()
    {
    }
    /// <summary>
    /// 显示规则
    /// </summary>
    void ShowRule()
    {
        // SetParent with worldPositionStays false keeps the new RectTransform's local values, so
        // it sits in this view's layout space.
        GameObject text = new GameObject("ruleText",typeof(RectTransform));
        text.transform.SetParent(transform, false);
    }


   
}
