// Stand-in for the OpenIAB plugin's OnePF.OptionsVerifyMode.
namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING = 0
	}
}
