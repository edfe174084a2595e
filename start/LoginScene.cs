/*
 * Builds the Login scene in code before the first frame. It creates the server route with every
 * DomainConfig field set to the given domain, the socket manager, the purchase and permission
 * receivers, and the login controller with its buttons and texts. Set fills private fields by
 * reflection. Child reuses a child of that name or creates one, so repeated lookups such as
 * FBButton return the same object.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the Login scene's objects as the scene holds them, with the references the Inspector
/// would set.
/// </summary>
public static class LoginScene
{
    public static void Build(string domain)
    {
        Application.platform = RuntimePlatform.Android;
        AndroidJavaClass.Register("com.evrebex.texaspoker.purchase.UnityPlugin", typeof(com.evrebex.texaspoker.purchase.UnityPlugin));

        GameObject routeObj = new GameObject("ServerRouteManager");
        DomainConfig domainConfig = routeObj.AddComponent<DomainConfig>();
        // All public fields of DomainConfig get the same domain, whatever their names.
        foreach (FieldInfo field in typeof(DomainConfig).GetFields())
        {
            field.SetValue(domainConfig, domain);
        }
        Set(routeObj.AddComponent<ServerRouteManager>(), "domainConfig", domainConfig);

        GameObject socketObj = new GameObject("SocketManager");
        // SocketManager gets a bare GameObject for socketLoginObj; no component is added to it
        // here.
        Set(socketObj.AddComponent<SocketManager>(), "socketLoginObj", new GameObject("SocketLogin"));

        foreach (Type receiver in new Type[] { typeof(PurchaseCallback), typeof(AndroidPermissionGranter), typeof(AndroidVerifyReceipt), typeof(IOSVerifyReceipt) })
        {
            // This GameObject constructor adds the listed component, and the object takes the
            // type's name.
            new GameObject(receiver.Name, receiver);
        }
        new GameObject("SendChipsManager", typeof(SendChipsManager));
        Singleton<SystemEventManager>.Instance.Init();
        Singleton<ActionBoardManager>.Instance.Init();

        GameObject login = new GameObject("LoginController");
        LoginController controller = login.AddComponent<LoginController>();
        // descText is public and is assigned directly; the other fields go through Set.
        controller.descText = Child(login, "Desc");
        Set(controller, "FBButton", Child(login, "FBButton").AddComponent<Button>());
        Set(controller, "TuButton", Child(login, "TuButton").AddComponent<Button>());
        // Child finds the FBButton object made for the Button above, so this text sits under the
        // button that has the Button component.
        Set(controller, "fbBtnText", Child(Child(login, "FBButton"), "FBButtonText").AddComponent<Text>());
        Set(controller, "tuBtnText", Child(Child(login, "TuButton"), "TuButtonText").AddComponent<Text>());
        foreach (string name in new string[] { "fbLoginTipText", "versionText", "fbLoginAwardText" })
        {
            Set(controller, name, Child(login, name).AddComponent<Text>());
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        Transform child = parent.transform.FindChild(name);
        if (child != null)
        {
            return child.gameObject;
        }
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    private static void Set(object target, string field, object value)
    {
        // GetField gives null for an unknown name, so a field name that does not exist fails here
        // with a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
