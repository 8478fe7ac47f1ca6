// Stand-in for the OpenIAB plugin's OnePF.SearchStrategy.
namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER = 0,
		BEST_FIT = 1,
		INSTALLER_THEN_BEST_FIT = 2
	}
}
