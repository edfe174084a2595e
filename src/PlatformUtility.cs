/*
 * Byte-size constants plus a free-disk query that returns the AndroidIAP singleton's available SD
 * card size.
 */
using UnityEngine;

public class PlatformUtility
{
	public static long KB = 1024L;
	public static long MB = 1048576L;
	public static long GB = 1073741824L;

	public static long GetSystemFreeDiskSpace() {
		return Singleton<AndroidIAP>.Instance.GetSDCardAvailableSize ();
	}
}
