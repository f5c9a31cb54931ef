/*
 * Gives the current UTC time as whole seconds since 1970, the same unit as LoginTime.
 */
using System;

public static class TimeUtil {
	/// <summary>
	/// 現在のUNIX時間(秒)
	/// </summary>
	public static long GetNowUnixTimeStamp() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
