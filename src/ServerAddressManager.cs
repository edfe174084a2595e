using UnityEngine;

public class ServerAddressManager
{
    public static string IAPReceiptUrl()
    {
        return WebUrl(Singleton<DomainDefault>.Instance.domain) + "/android/verify_receipt.php";
    }

    /// <summary>
    /// The receipt goes to the server of the country it was bought under.
    /// </summary>
    public static string IAPReceiptUrl(VerifyReceiptData data)
    {
        return WebUrl(Object.FindObjectOfType<DomainConfig>().GetDomain(data.applicationUserName.country)) + "/ios/verify_receipt.php";
    }

    public static string GetAmfUrl()
    {
        return WebUrl(Singleton<DomainDefault>.Instance.domain) + "/amf/gateway.php";
    }

    static string WebUrl(string domain)
    {
        return Singleton<ProtocolDefault>.Instance.http + "://" + domain;
    }
}
