/*
 * Lists the reward kinds, from gold and potions to weapons and defensive aids.
 */
namespace Achievements
{
	
	public enum BountyType
	{
		Gold,
		ExplosivePotion,
		OiledPotion,
		IcePotion,
		FireArrow,
		IgnateArrow,
		CrossBow,
		Knife,
		Sling,
		Health,
		SuperBlast,
		ArrowVoley,
		RiderHelp,
		Spikes,
		Armour,
		Torch,
		Pool,
		Shield,
	
	}
}
