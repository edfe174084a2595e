/*
 * Drives the login screen: Init wires the Facebook and guest buttons to the login manager and
 * fills in the localized labels, the app version and the first-login award text. Guest login waits
 * briefly in a coroutine and goes ahead only when storage permission is present. Escape closes the
 * top popup, and quits the application when PopupsManager.Remove() returns false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoginController : MonoBehaviour
{
	public GameObject descText;

	public bool isReconnect;

	[SerializeField]
	private Button FBButton;

	[SerializeField]
	private Button TuButton;

	[SerializeField]
	private Text fbBtnText;

	[SerializeField]
	private Text tuBtnText;

	[SerializeField]
	private Text fbLoginTipText;

	[SerializeField]
	private Text versionText;

	[SerializeField]
	private Text fbLoginAwardText;

	private void Start()
	{
		Init();
	}

	private void OnDestroy()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !MonoBehaviorSingleton<PopupsManager>.Instance.Remove())
		{
			Application.Quit();
		}
	}

	private void Init()
	{
		FBButton.onClick.AddListener(FBButtonClick);
		TuButton.onClick.AddListener(TouristClick);
		fbBtnText.text = LocalizeString.LocalizeStringKey("login_fb");
		tuBtnText.text = LocalizeString.LocalizeStringKey("login_guest");
		versionText.text = Singleton<DeviceInfomation>.Instance.AppVersion;
		if (fbLoginTipText != null)
		{
			fbLoginTipText.text = LocalizeString.LocalizeStringKey("login_fb_tip");
			// For players routed to any of these six countries, the Facebook tip is replaced by
			// the tourist-account reminder text.
			if (MonoBehaviorSingleton<ServerRouteManager>.Instance.country == Country.GERMAN || MonoBehaviorSingleton<ServerRouteManager>.Instance.country == Country.HOLLAND || MonoBehaviorSingleton<ServerRouteManager>.Instance.country == Country.BELGIUM || MonoBehaviorSingleton<ServerRouteManager>.Instance.country == Country.TURKEY || MonoBehaviorSingleton<ServerRouteManager>.Instance.country == Country.CZECH || MonoBehaviorSingleton<ServerRouteManager>.Instance.country == Country.SLOVAK)
			{
				fbLoginTipText.text = LocalizeString.LocalizeStringKey("tourist_account_reminde");
			}
		}
		// The award amount is fixed at 5000, formatted with comma grouping and placed into the
		// localized template.
		string arg = NumberFormatter.ValueToStringAddCommaMoney(5000uL, true);
		fbLoginAwardText.text = string.Format(LocalizeString.LocalizeStringKey("fb_first_login_award_tip"), arg);
	}

	public void FBButtonClick()
	{
		MonoBehaviorSingleton<LoginManager>.Instance.FBLoginTask(false);
	}

	public void TouristClick()
	{
		StartCoroutine(TouristLogin());
	}

	private IEnumerator TouristLogin()
	{
		// The 0.1-second wait moves the permission check to a later frame after the click.
		yield return new WaitForSeconds(0.1f);
		if (PermissionsManager.HasStoragePermission())
		{
			MonoBehaviorSingleton<LoginManager>.Instance.TouristLogin();
		}
	}

	private void HideLoginButton(bool hide)
	{
		FBButton.gameObject.SetActive(hide);
		TuButton.gameObject.SetActive(hide);
		FBButton.enabled = !hide;
		TuButton.enabled = !hide;
	}

	private void FacebookLoginIsClosed(bool close)
	{
		// The guest button stays visible and clickable either way; only the Facebook button
		// follows close.
		FBButton.gameObject.SetActive(!close);
		TuButton.gameObject.SetActive(true);
		FBButton.enabled = !close;
		TuButton.enabled = true;
	}
}
