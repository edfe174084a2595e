/*
 * Verifies a store receipt with the game server and reports the outcome to the plugin.
 * VerityHttpReceipt arms the re-init counter and starts the Verify coroutine. Verify posts the
 * receipt's JSON fields as a form and hands the XML reply to VerifyReceiptResult. That method
 * reads returnNo and, for a zero code, the data block, then calls FinishVerify, which forwards the
 * order ID and the duplicate flag to AndroidIAP.VerifyReceiptFinish.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using LitJson;
using com.ralroria.socialpoker;

public class AndroidVerifyReceipt : MonoBehaviour
{
    public void VerityHttpReceipt(string content)
    {
        // The counter is set to 3 before the empty check, so even empty content makes the next
        // three startups re-run InitService.
        PlayerPrefs.SetInt(AndroidIAP.androidInitService, 3);
        if (string.IsNullOrEmpty(content))
        {
            Singleton<AndroidIAP>.Instance.LogPurchaseData(string.Empty, "VerityHttpReceipt", "VerityHttpReceipt content is null");
            return;
        }
        StartCoroutine(Verify(content));
    }

    IEnumerator Verify(string content)
    {
        string orderid = string.Empty;
        string url = ServerAddressManager.IAPReceiptUrl();
        Log.PrintLog("Verify url:" + url + ",content:" + content, LogChannel.IAP);
        WWWForm form = new WWWForm();
        IDictionary dict = LitJson.JsonMapper.ToObject(content);
        // Every top-level JSON key except orderid becomes a form field; orderid is kept back for
        // logging and for the rejection path.
        foreach (string key in dict.Keys)
        {
            string value = dict[key].ToString();
            if (key == "orderid")
            {
                orderid = value;
                continue;
            }
            form.AddField(key, value);
        }
        WWW www = new WWW(url, form);
        // A transport error is logged together with the original content; an empty but successful
        // reply ends without any finish call.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Singleton<AndroidIAP>.Instance.LogPurchaseData(orderid, www.error, content);
        }
        else if (!string.IsNullOrEmpty(www.text))
        {
            VerifyReceiptResult(orderid, www.text, content);
        }
    }

    public void VerifyReceiptResult(string preOrderid, string resultXml, string content)
    {
        Log.PrintLog("VerifyReceiptParseXml result:" + resultXml, LogChannel.IAP);
        if (resultXml.Length < 1)
        {
            return;
        }
        string returnNo = null;
        string returnMsg = null;
        string orderid = null;
        string duplicate = null;
        int chips = 0;
        int coins = 0;
        XElement root = XElement.Parse(resultXml);
        // Elements are read in document order, so data is handled only if a returnNo of 0 came
        // before it; e.g. <returnNo>0</returnNo><data>…</data> finishes the order, while the
        // reverse order finishes nothing.
        var elements = root.Elements().Select(el => el);
        foreach (var element in elements)
        {
            if (element.Name == "returnNo")
            {
                returnNo = element.Value;
                if (returnNo != "0")
                {
                    // Any nonzero code finishes the order ID from the request with duplicate set
                    // to 1, then logs the reply and the content.
                    FinishVerify(preOrderid, "1");
                    Singleton<AndroidIAP>.Instance.LogPurchaseData(preOrderid, "returnNoIs" + returnNo, resultXml + "-" + content);
                }
            }
            else if (element.Name == "returnMsg")
            {
                returnMsg = element.Value;
            }
            else if (element.Name == "data" && returnNo == "0")
            {
                var dataElements = element.Elements().Select(subEl => subEl);
                foreach (var dataElement in dataElements)
                {
                    if (dataElement.Name == "gamemoney")
                    {
                        // int.Parse throws on a non-numeric value, which ends this method before
                        // FinishVerify runs.
                        chips = int.Parse(dataElement.Value);
                        Log.PrintLog("iap chips:" + chips, LogChannel.IAP);
                    }
                    else if (dataElement.Name == "gamegold")
                    {
                        coins = int.Parse(dataElement.Value);
                        Log.PrintLog("iap coins:" + coins, LogChannel.IAP);
                    }
                    else if (dataElement.Name == "orderid")
                    {
                        orderid = dataElement.Value;
                        Log.PrintLog("iap orderid:" + orderid, LogChannel.IAP);
                    }
                    else if (dataElement.Name == "duplicate")
                    {
                        duplicate = dataElement.Value;
                        Log.PrintLog("iap duplicate:" + duplicate, LogChannel.IAP);
                    }
                }
                // Uses the order ID and duplicate value sent by the server; either one stays null
                // if its element is missing.
                FinishVerify(orderid, duplicate);
            }
        }
    }

    private void FinishVerify(string orderid, string duplicate)
    {
        Singleton<AndroidIAP>.Instance.VerifyReceiptFinish(orderid, duplicate);
    }
}
