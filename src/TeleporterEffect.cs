using UnityEngine;

/// <summary>
/// Moves the player to the target item's x and y while keeping the player's own z, and sets
/// last_score_x to -100000.
/// </summary>
public class TeleporterEffect : AItemEffect {

	public TeleporterTargetItemBehaviour target;
	
	public override void OnStart()
	{
		Shuffle_.Assert(target != null, "you have to set the teleporter target somewhere!");
		
		Player player = Player.instance;
		player.transform.position = new Vector3(
            target.transform.position.x, 
            target.transform.position.y,
            player.transform.position.z);
        
        player.last_score_x = -100000;
	}
}
