public class AmfLog
{
    /// <summary>
    /// 1 when the server wants abnormal recharges reported.
    /// </summary>
    public static int log_abnormal_recharge;

    public static void Log(string type, string data)
    {
        global::Log.PrintLog("AmfLog " + type + ": " + data, LogChannel.Purchase);
    }
}
