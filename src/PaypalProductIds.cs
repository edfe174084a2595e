/// <summary>
/// Parallel tables for the PayPal store, all indexed by a cell's posIndex: prices, chip and coin
/// product ids, the old dele amounts and the granted amounts.
/// </summary>
class PaypalProductIds
{
    public static string[] productPrices = { "0.99", "4.99", "9.99", "49.99", "99.99", "193.99"
        };
	public static string[] paypalChips =
	{
		"chips_80000", "chips_420000", "chips_880000", "chips_4600000", "chips_9600000", "chips_19400000"
	};
    public static string[] paypalCoins =
    {
        "coins_5", "coins_27", "coins_55",   "coins_288", "coins_600", "coins_1212"
    };

    /// <summary>
    /// Where an old entry equals its new entry, the cell hides the old text.
    /// </summary>
    public static ulong[] deleChipsAmounts ={ 80000, 400000, 800000, 4000000, 8000000, 15520000 };
    public static ulong[] chipsAmounts = { 80000, 420000, 880000, 4600000, 9600000, 19400000 };
    public static ulong[] deleCoinsAmounts = { 5, 25, 50, 250, 500, 970 };
    public static ulong[] coinsAmounts = { 5, 27, 55, 288, 600, 1212 };
}
