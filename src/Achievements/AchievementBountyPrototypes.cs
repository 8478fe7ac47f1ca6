/*
 * Holds one inspector-assigned Transform per item reward. AchievementBountiesDispatcher passes the
 * matching field to InGameAdd.Add by bounty type, and the Serializable attribute lets Unity edit
 * the group inline on the dispatcher.
 */
namespace Achievements
{
	using UnityEngine;

	[System.Serializable]
	public class AchievementBountyPrototypes
	{
	    public Transform explosivePotion;
	    public Transform oiledPotion;
	    public Transform icePotion;
	 
	    public Transform fireArrow;
	    public Transform ignateArrow;
	    public Transform crossbow;
	    public Transform knifes;
		public Transform sling;
			
	    public Transform healthBottle;
	   
	    public Transform arrowVolley;
	    public Transform riderHelp;
	    public Transform superBlast;

		public Transform pool;
  		public Transform spikes;	
		public Transform shield;
		public Transform torch;
		public Transform armor;
	}
}
