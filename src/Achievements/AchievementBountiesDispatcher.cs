/*
 * Grants the rewards of a just-achieved achievement. OnAchieve walks every bounty of the
 * achievement's achieved level and hands each one to seven processors in a fixed order. Each
 * processor acts only on its own BountyType values: gold goes to AddGold.Add, and items go to
 * InGameAdd.Add with a prefab taken from the inspector-assigned prototypes. No BountyType value
 * appears in more than one processor, so a bounty grants at most one reward, and a type none of
 * them lists grants nothing.
 */
namespace Achievements
{
	using UnityEngine;

	public class AchievementBountiesDispatcher : MonoBehaviour
	{
		#region Inspector variables
		
		/// <summary>
		/// Every item processor reads its prefab from here by bounty type; a field left empty in
		/// the inspector is passed on to InGameAdd.Add as it is.
		/// </summary>
		public AchievementBountyPrototypes prototypes;
		#endregion
		
		#region MonoBehaviour
		
		/// <summary>
		/// Monobehaviour callbacks
		/// </summary>
		
		private void OnAchieve(AbstractAchievement achievement)
		{	
		    // Rewards come only from the level returned by GetAchievedLevel, not from earlier
		    // levels. A level with three bounties, for example Gold 50, IcePotion 2 and Armour 1,
		    // adds 50 gold, two ice potions and one armor.
		    foreach (var bounty in achievement.GetAchievedLevel ().bounties)
		        {
		            ProcessGold (bounty);
                    ProcessPotions (bounty);
                    ProcessWeapon (bounty);
                    ProcessHealth (bounty);
                    ProcessDefenceItems (bounty);
                    ProcessSuperItems (bounty);
                    ProcessArmor (bounty);
                }
		}
        #endregion

        private void ProcessGold (AchievementBounty bounty) 
        {
            if (bounty.type == BountyType.Gold)
                {
                // Gold is booked with the deal type "Achievement" and empty source and item, so a
                // bounty count of 50 adds 50 to the saved "gold" value and reports that deposit.
                AddGold.Add(bounty.count, "Achievement", string.Empty, string.Empty);
                }
        }
        
        private void ProcessPotions (AchievementBounty bounty)
        {
            // A type outside these cases leaves the switch without effect, so the other processors
            // called for the same bounty decide what it grants.
            switch (bounty.type)
            {
                case BountyType.ExplosivePotion:
                    InGameAdd.Add (prototypes.explosivePotion, bounty.count);
                    break;
                    
                case BountyType.OiledPotion:
                    InGameAdd.Add (prototypes.oiledPotion, bounty.count);
                    break;
                    
                case BountyType.IcePotion:
                    InGameAdd.Add (prototypes.icePotion, bounty.count);
                    break;
            }
        }
        
        private void ProcessWeapon (AchievementBounty bounty)
        {
            switch (bounty.type)
            {
                case BountyType.FireArrow:
                    InGameAdd.Add (prototypes.fireArrow, bounty.count);
                    break;
                    
                case BountyType.IgnateArrow:
                    InGameAdd.Add (prototypes.ignateArrow, bounty.count);
                    break;
                    
                case BountyType.CrossBow:
                    InGameAdd.Add (prototypes.crossbow, bounty.count);
                    break;
                    
                case BountyType.Knife:
                    InGameAdd.Add (prototypes.knifes, bounty.count);
                    break;
                    
                case BountyType.Sling:
                    InGameAdd.Add (prototypes.sling, bounty.count);
                    break;
            }
        }
        
        private void ProcessHealth (AchievementBounty bounty)
        {
            if (bounty.type == BountyType.Health)
            {
                InGameAdd.Add (prototypes.healthBottle, bounty.count);
            }
        }
        
        private void ProcessDefenceItems (AchievementBounty bounty)
        {
            switch (bounty.type)
            {
                case BountyType.Torch:
                    InGameAdd.Add (prototypes.torch, bounty.count);
                    break;
                    
				case BountyType.Pool:
                    InGameAdd.Add (prototypes.pool, bounty.count);
                    break;
                        
				case BountyType.Spikes:
                    InGameAdd.Add (prototypes.spikes, bounty.count);
                    break;
                    
                case BountyType.Shield:
                    InGameAdd.Add (prototypes.shield, bounty.count);
                    break;
            }
        }
		
        private void ProcessSuperItems (AchievementBounty bounty)
        {
            switch (bounty.type)
            {
                case BountyType.ArrowVoley:
                    InGameAdd.Add (prototypes.arrowVolley, bounty.count);
                    break;
                    
                case BountyType.RiderHelp:
                    InGameAdd.Add (prototypes.riderHelp, bounty.count);
                    break;
                    
                case BountyType.SuperBlast:
                    InGameAdd.Add (prototypes.superBlast, bounty.count);
                    break;
            }
        }
        
        private void ProcessArmor (AchievementBounty bounty)
        {
            if (bounty.type == BountyType.Armour)
                {
                InGameAdd.Add(prototypes.armor, bounty.count);
                }
        }
    }
}
