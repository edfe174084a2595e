using UnityEngine;

/// <summary>
/// Lists the saved accounts of IOSAcountsManager in the version-select popup: the player's Facebook
/// items when the popup is for a Facebook login, else the tourist UUID items.
/// </summary>
public class IOSSelectVersionLoginList : MonoBehaviour
{
    [SerializeField]
    private IOSSelectVersionLoginCell cell;

    private void Start()
    {
        IOSAccountsData data = MonoBehaviorSingleton<IOSAcountsManager>.Instance.accountsData;
        if (MonoBehaviorSingleton<IOSAcountsManager>.Instance.isNeedPopupSelectVersionView_FB)
        {
            FBPlayer player = data.fbPlayers.Find(Singleton<Player>.Instance.FacebookId);
            foreach (FBItem item in player.fbIDs)
            {
                NewCell().Refresh(item, player.lastFBLoginData);
            }
        }
        else
        {
            foreach (UUIDItem item in data.tPlayer.uuidItems)
            {
                NewCell().Refresh(item, data.tPlayer.lastLoginItem);
            }
        }
    }

    private IOSSelectVersionLoginCell NewCell()
    {
        GameObject row = Instantiate(cell.gameObject) as GameObject;
        row.transform.SetParent(transform, false);
        row.SetActive(true);
        return row.GetComponent<IOSSelectVersionLoginCell>();
    }
}
