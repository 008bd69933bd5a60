namespace EnemyEnums
{
	// The champions that a floor's champion room can hold, named as their units are (EnemyEnum): the name is the
	// enemy that the room spawns, the key of the champion's unlock in the save and of its data.
	// None: no champion.
	public enum Champ
	{
		None,
		DevaGabbarChamp,
		DevaArcherChamp,
		DevaJavelinChamp,
		ElephantInfantryChamp,
		ElephantRangedChamp,
		ElephantTornadoInfantry,
		MonkeyClawChamp,
		NagaInfantryChamp,
		NagaGlaiverChamp
	}
}
