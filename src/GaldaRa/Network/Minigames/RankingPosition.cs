/*
 * Fills one ranking row with a player's name and place, tinting the background to mark the local
 * player's own row.
 */
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
	public class RankingPosition : MonoBehaviour
	{
		public UILabel lbPosition;
		
		public UILabel lbPlayerName;
		
		public UISprite spBackground;
		
		public NetworkPlayer player;
		
		public Color myPositionColor;
		
		public Color otherPositionColor;
		
		public void SetNameAndPosition(NetworkPlayer player, int position)
		{
			this.player = player;
			
			lbPlayerName.text = player.name;
			
			if(player.isLocal)
				spBackground.color = myPositionColor;
			else
				spBackground.color = otherPositionColor;
			
			// A position of 3 shows as "3.".
			lbPosition.text = position+".";
		}
	}
}
