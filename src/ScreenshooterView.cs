/*
 * Panel that binds named child buttons to tip calls on one HallScreenshooter instance, plus a
 * close button and an account-binding button. Start creates the HallScreenshooter before any
 * binding, so every handler finds it set. Btn1 to Btn17 each call the matching ShowTip method.
 * Tips 9, 10 and 11 receive this panel's GameObject and tip 15 receives its Transform, while the
 * others take no arguments. Both Close and AccountBinding destroy the panel.
 */
using UnityEngine;

public class ScreenshooterView : MonoBehaviour {

    HallScreenshooter hall_messages;

    void Start()
    {
        // Must exist before any button can be clicked, since every BtnNClick calls through
        // hall_messages without a null check.
        hall_messages = new HallScreenshooter();

        //获取子集列表
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn1", Btn1Click);
        // Each string must match the name the binding helper looks up under this GameObject, so
        // renaming a child in the hierarchy needs the same change here.
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn2", Btn2Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn3", Btn3Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn4", Btn4Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn5", Btn5Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn6", Btn6Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn7", Btn7Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn8", Btn8Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn9", Btn9Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn10", Btn10Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn11", Btn11Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn12", Btn12Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn13", Btn13Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn14", Btn14Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn15", Btn15Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn16", Btn16Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Btn17", Btn17Click);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "AccountBinding", AccountBinding);
        GameObjectUtility.GameObjectBindingButtonOnClick(gameObject, "Close", CloseBtnClick);

    }

    void CloseBtnClick()
    {
        // Destroying the panel's GameObject removes all its bound buttons with it.
        Destroy(gameObject);
    }
    void Btn1Click()
    {
        hall_messages.ShowTip1();
    }
    void Btn2Click()
    {
        hall_messages.ShowTip2();
    }
    void Btn3Click()
    {
        hall_messages.ShowTip3();
    }
    void Btn4Click()
    {
        hall_messages.ShowTip4();
    }
    void Btn5Click()
    {
        hall_messages.ShowTip5();
    }
    void Btn6Click()
    {
        hall_messages.ShowTip6();
    }
    void Btn7Click()
    {
        hall_messages.ShowTip7();
    }
    void Btn8Click()
    {
        hall_messages.ShowTip8();
    }
    void Btn9Click()
    {
        // Tips 9 to 11 are handed this panel's GameObject, unlike the parameterless tips.
        hall_messages.ShowTip9(gameObject);
    }
    void Btn10Click()
    {
        hall_messages.ShowTip10(gameObject);
    }
    void Btn11Click()
    {
        hall_messages.ShowTip11(gameObject);
    }
    void Btn12Click()
    {
        hall_messages.ShowTip12();
    }
    void Btn13Click()
    {
        hall_messages.ShowTip13();
    }
    void Btn14Click()
    {
        hall_messages.ShowTip14();
    }
    void Btn15Click()
    {
        // Tip 15 takes the panel's Transform rather than its GameObject.
        hall_messages.ShowTip15(transform);
    }
    void Btn16Click()
    {
        hall_messages.ShowTip16();
    }
    void Btn17Click()
    {
        hall_messages.ShowTip17();
    }


    void AccountBinding()
    {
        // The flag is set on AccountBindingManager before the panel destroys itself, so the
        // request outlives this view.
        AccountBindingManager.Instance.accountBindingScreenshootEnable = true;
        Destroy(gameObject);
    }
}
