/*
 * Maps names to Unity layer indices, which Unity limits to 0 through 31.
 */
namespace Layers
{
    public enum Layer	// Layers used in this game 
    {	
        		Default = 0,
        		/// <summary>
        		/// TransparentFX has no value, so it takes 1, following Default.
        		/// </summary>
        		TransparentFX ,
        		Charger = 8,
        		Enemy = 9,
        		Player= 10,
		SpecialPlayerCollider = 11,
        		Floor = 16,
        		CollisionCheck = 18,
        		EnemyRayCast = 19,
        		MiniMap = 20,
        		Interact = 21,
        		Dash = 22,
        		Wall = 23,
        		Chest = 24,		
		Dropling = 26,
		RestrictCollider = 29,
		Room = 31,
		AirWall = 30
	}
}
