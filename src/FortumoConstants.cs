/*
 * Holds two constant pairs of a service ID and an in-app secret, one pair for chips and one for
 * coins.
 */
using UnityEngine;

public class FortumoConstants
{
    public const string chipsServiceId = "YOUR_FORTUMO_CHIPS_SERVICE_ID";
    public const string chipsInAppSecret = "YOUR_FORTUMO_CHIPS_IN_APP_SECRET";
    public const string coinsServiceId = "YOUR_FORTUMO_COINS_SERVICE_ID";
    public const string coinsInAppSecret = "YOUR_FORTUMO_COINS_IN_APP_SECRET";
}
