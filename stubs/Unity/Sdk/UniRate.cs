// Stand-in for the UniRate rating prompt: ShowPrompt reports at once that the user declined.
using System;

public class UniRate {
	public enum Error { NoAppleIdSet, NotConnected, ITunesConnectError, NeedNotPrompt }
	public delegate void OnUniRateFaildDelegate(Error error);
	public delegate void OnUserAttemptToRateDelegate();
	public delegate void OnUserDeclinedToRateDelegate();
	public delegate void OnUserWantReminderToRateDelegate();

	static readonly UniRate instance = new UniRate();
	public static UniRate Instance { get { return instance; } }

	/// <summary>
	/// Only OnUserDeclinedToRate ever fires here; the other three events are never raised.
	/// </summary>
	public event OnUniRateFaildDelegate OnUniRateFaild;
	public event OnUserAttemptToRateDelegate OnUserAttemptToRate;
	public event OnUserDeclinedToRateDelegate OnUserDeclinedToRate;
	public event OnUserWantReminderToRateDelegate OnUserWantReminderToRate;

	public void ShowPrompt() {
		Console.WriteLine("[rating] prompt shown; the user declined");
		if (OnUserDeclinedToRate != null) OnUserDeclinedToRate();
	}
}
