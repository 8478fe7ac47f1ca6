// Stand-in for the game's Playscape wallet analytics (WalletReport): deposits and withdrawals are recorded, not sent.
using System.Collections.Generic;

public static class WalletReport
{
	public static readonly List<string> reports = new List<string>();

	public static void WalletDeposit(string dealType, float amount, string source, string item)
	{
		reports.Add("Deposit " + dealType + " " + amount + " " + source + " " + item);
	}

	public static void WalletWithdraw(string dealType, float amount, string source, string item)
	{
		reports.Add("Withdraw " + dealType + " " + amount + " " + source + " " + item);
	}
}
