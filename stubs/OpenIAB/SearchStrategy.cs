// Stand-in for the OpenIAB plugin's OnePF.SearchStrategy.
namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT = 2
	}
}
