// Stand-in for the game's Playscape wallet analytics (WalletReport): deposits and withdrawals are not sent.
public static class WalletReport
{
	public static void WalletDeposit(string dealType, float amount, string source, string item)
	{
	}

	public static void WalletWithdraw(string dealType, float amount, string source, string item)
	{
	}
}
