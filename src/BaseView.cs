/*
 * Base for views: Unity's Start calls the overridable Init once and every Update calls OnUpDate.
 * By default, closing destroys the view's own GameObject, while Close hands it to PopupsManager.
 */
using UnityEngine;

/// <summary>
/// 充值view没有用“单例模式” 后面所有view通用
/// </summary>
public class BaseView : MonoBehaviour
{

    void Start()
    {
        Init();
    }

    void Update()
    {
        OnUpDate();
    }

    protected virtual void Init()
    {

    }

    protected virtual void OnUpDate()
    {

    }

    /// <summary>
    /// 默认父类方法模版
    /// </summary>
    protected virtual void CloseWindow()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 编辑器用
    /// </summary>
    public void Close()
    {
        PopupsManager.Instance.Remove(gameObject);
    }
}
