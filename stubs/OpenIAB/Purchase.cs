// Stand-in for the OpenIAB plugin's OnePF.Purchase: a completed purchase.
namespace OnePF
{
	public class Purchase
	{
		public string Sku;
	}
}
