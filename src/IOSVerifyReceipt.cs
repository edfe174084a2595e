/*
 * Verifies store purchase receipts with the game server. Callers queue receipts, and each frame
 * the queue is drained into one web-request coroutine per receipt once a logged-in user id exists.
 * The server's XML reply settles every in-flight entry with the same receipt. A reply is applied
 * only while the receipt still belongs to the current user and country; otherwise the transaction
 * is just marked completed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

public class VerifyReceiptData
{
	public uint uid;
	public string productId;
	public string receipt;
	public string transactionIdentifier;
	public ApplicationUserName applicationUserName;

	public bool success = false;
}

public class ApplicationUserName
{
	public uint uid;
	public Country country;

	public ApplicationUserName() {}

	public ApplicationUserName(uint id, Country c)
	{
		uid = id;
		country = c;
	}

	/// <summary>
	/// True only when both the stored country and user id match the current route country and
	/// logged-in user, so a reply for a receipt started under another account or region is not
	/// applied.
	/// </summary>
	public bool IsCurrentCountryAndUser()
	{
		return country == MonoBehaviorSingleton<ServerRouteManager>.Instance.country
		&& uid == Singleton<Player>.Instance.UserId;
	}
}

public class IOSVerifyReceipt : MonoBehaviour
{
	private List<VerifyReceiptData> willVerifyReceiptDatas = new List<VerifyReceiptData>();
	private List<VerifyReceiptData> finishVerifyReceiptDatas = new List<VerifyReceiptData>();
	private List<VerifyReceiptData> verifyingReceiptDatas = new List<VerifyReceiptData>();

	private void Update()
	{
		// Requiring a non-zero user id keeps receipts queued until login has assigned one;
		// clearing after the loop starts each queued receipt once.
		if (willVerifyReceiptDatas.Count > 0 && Singleton<Player>.Instance.UserId != 0) {
			Log.PrintLog("willVerifyReceiptDatas:" + willVerifyReceiptDatas.Count, LogChannel.IAP);
			foreach(var item in willVerifyReceiptDatas)
			{
				StartCoroutine(Verify(item));
			}
			willVerifyReceiptDatas.Clear();
		}
	}

	public void WillVerifyReceipt(VerifyReceiptData data)
	{
		willVerifyReceiptDatas.Add(data);
	}

	private void FinishVerify(string receipt, bool success)
	{
		int i = 0;
		// The index advances only when nothing is removed, so every in-flight entry with this
		// receipt is settled, each getting its own success box and reports.
		while (i < verifyingReceiptDatas.Count)
		{
			VerifyReceiptData data = verifyingReceiptDatas[i];
			
			if (data.receipt == receipt)
			{
				data.success = success;
				verifyingReceiptDatas.RemoveAt(i);
				finishVerifyReceiptDatas.Add(data);
				if (success)
				{
					var buySuccessString = LocalizeString.LocalizeStringKey("buy_success");
					Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton(buySuccessString, null, false, PopupType.IAPSuccessBox, 
					                                                            (tag, index) => { });
					Singleton<AdjustManager>.Instance.ReportBuyIAP(data.productId);
					FBEvent.LogPurchasedEvent(data.productId);
					Singleton<RechargeCouponManager>.Instance.RemoveCoupon(data.productId);
				}
				// The transaction is completed whether the check passed or failed.
				Singleton<IOSUtility>.Instance.VerifyReceiptCompleted(data.transactionIdentifier);
			}
			else
			{
				++i;
			}
		}
	}

	private IEnumerator Verify(VerifyReceiptData data)
	{
		verifyingReceiptDatas.Add(data);

		if (data.applicationUserName == null)
		{
			data.applicationUserName = new ApplicationUserName(Singleton<Player>.Instance.UserId, MonoBehaviorSingleton<ServerRouteManager>.Instance.country);
		}

		uint userId = data.applicationUserName.uid;
		
		// Single.UserID在第一次接受到登录返回消息时才会被赋值，有可能会出现userId为0
		// 当UserId不存在时暂停队列的消化
		if (userId == 0)
		{
			yield return new WaitUntil(() => Singleton<Player>.Instance.UserId != 0);//Wait until the uid's proper value.
			userId = Singleton<Player>.Instance.UserId;
		}

		// The server URL is prefixed onto the format string, and the placeholders are reordered:
		// for user 42 the URL ends "?receipt=<escaped receipt>&uid=42&apnstype=ios".
		var url = string.Format(ServerAddressManager.IAPReceiptUrl(data) + "?receipt={1}&uid={0}&apnstype={2}", 
		                        userId, WWW.EscapeURL(data.receipt), WWW.EscapeURL(Singleton<IOSUtility>.Instance.Model()));
		Log.PrintLog("Verify url:" + url, LogChannel.IAP);
		WWW www = new WWW (url);
		
		yield return www;
		
		// A failed request drops the entry from the in-flight list without settling or completing
		// it.
		if (!string.IsNullOrEmpty (www.error)) 
		{
			verifyingReceiptDatas.Remove(data);
		} 
		else if (!string.IsNullOrEmpty (www.text)) 
			{
				if (data.applicationUserName.IsCurrentCountryAndUser())
				{
					VerifyReceiptResult (www.text, data.receipt);
				}
				else
				{
					Singleton<IOSUtility>.Instance.VerifyReceiptCompleted(data.transactionIdentifier);
					verifyingReceiptDatas.Remove(data);
				}
			}
	}

	public void VerifyReceiptResult(string resultXml, string receipt)
	{
		Log.PrintLog ("VerifyReceiptParseXml result:" + resultXml, LogChannel.IAP);
		
		if (resultXml.Length < 1) {
			return;				
		}
		string returnNo = null;
		string returnMsg = null;
		
		int gamemoney = 0;
		int gamegold = 0;
		
		// Children are read in document order, so returnNo must come before data, and a data
		// element seen while returnNo is unset counts as failure; for
		// <r><returnNo>0</returnNo><data><gamemoney>500</gamemoney></data></r> the chips are
		// logged as 500 and the receipt succeeds.
		XElement root = XElement.Parse (resultXml);
		IEnumerable<XElement> elements = from el in root.Elements () 
			select el;
		foreach (XElement element in elements) {
			if (element.Name == "returnNo") {
				returnNo = element.Value;
				if (returnNo != "0") {
					FinishVerify(receipt, false);
				}
			} else if (element.Name == "returnMsg") {
				returnMsg = element.Value;
			} else if (element.Name == "data") {
				if (returnNo == "0") {
					var subElements = from subEl in element.Elements () select subEl;
					foreach (var subEl in subElements) {
						if (subEl.Name == "gamemoney") {
							gamemoney = int.Parse (subEl.Value);
							Log.PrintLog ("iap chips:" + gamemoney, LogChannel.IAP);
						} else if (subEl.Name == "gamegold") {
							gamegold = int.Parse (subEl.Value);
							Log.PrintLog ("iap coins:" + gamegold, LogChannel.IAP);
						}
					}
					
					FinishVerify(receipt, true);
				} else {
					FinishVerify(receipt, false);
				}
			}
		}
	}
}
