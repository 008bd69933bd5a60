/*
 * RoomSize and RoomType name room categories; RoomType splits shops into four and loot by rarity,
 * and adds enemy-hero and exp or gold rooms.
 */
using UnityEngine;

namespace RoomEnums 
{
	public enum RoomSize
	{
		None,
		Small,
		Medium,
		Big,
		Boss,
		Champion,
		Guardian,
		Arena,
		ChestEnemy,
		Item,
		ItemKey,
		Shop,
		Loot,
		Sacrifice,
		Pathway,
		Tutorial,
		BasePivot,
		RedCrate,
		BlackSmith
	}

	public enum RoomType
	{
		/// <summary>
		/// Empty is 0, so it is the default value of an unset RoomType.
		/// </summary>
		Empty,
		Enemy,
		EnemyRare,
		Boss,
		Champion,
		Guardian,
		Arena,
		ChestEnemy,
		Item,
		ItemKey,
		Shop1,
		Shop2,
		Shop3,
		Shop4,
		CommonLoot,
		RareLoot,
		EpicLoot,
		Sacrifice,
		Tutorial,
		RedCrate,
		BlackSmith,
		EnemyHero,
		Exp,
		Gold,
		ExpKey,
		GoldKey
	}
}
