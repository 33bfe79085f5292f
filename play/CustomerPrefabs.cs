using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special and celebrity customers of RCGame, given to the spawner on the days that bring them:
/// the guest the day's newspaper announces (LevelController's Intro names the days) comes first,
/// and the celebrities bought in the upgrade shop for the chapter (GameData.PurchasedArtists, read as
/// the photo book reads it: 0 Ramsey, 1 Emma, 2 Cage, 3 KimJongUn, 4 Leo, 5 Freddie, 6 Kardashian
/// with her cameramen, and MJ, the photo book's last celebrity) join the day's ordinary guests.
/// Customer codes index CustomerData.customerPatience and are the ones the code tests: 10 orders only
/// a drink, 11 the sumo (smash, two seats), 14 the bodyguard (fixed order), 15 the tourist (bonus),
/// 11/12/16/19/24 order several bowls, 11/19 take two seats.
/// </summary>
public static class CustomerPrefabs
{
	/// <summary>The guest of the newspaper days, or null.</summary>
	public static GameObject NewspaperGuest(int chapter, int level)
	{
		switch (chapter * 100 + level)
		{
			case 2: return Ramsey();
			case 11: return GameScene.CustomerPrefab<Monk>("Monk", 6, "M");
			case 101: return GameScene.CustomerPrefab<Emma>("Emma", 17, "F");
			case 104: return GameScene.CustomerPrefab<NormalCustomer>("Tourist", 15, "M");
			case 201: return GameScene.CustomerPrefab<Cage>("Cage", 18, "M");
			case 202: return GameScene.CustomerPrefab<Ghost>("Ghost", 16, "F");
			case 204: return GameScene.CustomerPrefab<Yakuza>("Yakuza", 9, "M");
			case 301: return KimJongUn();
			case 304: return WithHand(GameScene.CustomerPrefab<Sumo>("Sumo", 11, "M"));
			case 401: return GameScene.CustomerPrefab<Leo>("Leo", 20, "M");
			case 404: return Idol();
			case 502: return GameScene.CustomerPrefab<Freddie>("Freddie", 21, "M");
			case 601: return GameScene.CustomerPrefab<NormalCustomer>("Hobo", 10, "M");
			case 602: return Kardashian();
			default: return null;
		}
	}

	/// <summary>The ordinary guests plus the chapter's celebrities when bought.</summary>
	public static GameObject[] DayGuests(List<GameObject> ordinary, int chapter)
	{
		if (GameData.Instance.PurchasedArtists[chapter])
		{
			switch (chapter)
			{
				case 0: ordinary.Add(Ramsey()); break;
				case 1: ordinary.Add(GameScene.CustomerPrefab<Emma>("Emma", 17, "F")); break;
				case 2: ordinary.Add(GameScene.CustomerPrefab<Cage>("Cage", 18, "M")); break;
				case 3: ordinary.Add(KimJongUn()); break;
				case 4: ordinary.Add(GameScene.CustomerPrefab<Leo>("Leo", 20, "M")); break;
				case 5: ordinary.Add(GameScene.CustomerPrefab<Freddie>("Freddie", 21, "M")); break;
				case 6:
					ordinary.Add(Kardashian());
					ordinary.Add(GameScene.CustomerPrefab<MJ>("MJ", 24, "M"));
					break;
			}
		}
		return ordinary.ToArray();
	}

	static GameObject Ramsey()
	{
		return GameScene.CustomerPrefab<Ramsey>("Ramsey", 12, "M");
	}

	static GameObject KimJongUn()
	{
		return WithHand(GameScene.CustomerPrefab<KimJongUn>("KimJongUn", 19, "M"));
	}

	static GameObject Idol()
	{
		GameObject prefab = GameScene.CustomerPrefab<Idol>("Idol", 13, "F");
		Idol idol = prefab.GetComponent<Idol>();
		idol.bodyguard1 = GameScene.CustomerPrefab<Bodyguard>("Bodyguard", 14, "M");
		idol.bodyguard2 = idol.bodyguard1;
		return prefab;
	}

	static GameObject Kardashian()
	{
		GameObject prefab = GameScene.CustomerPrefab<Kardashian>("Kardashian", 22, "F");
		Kardashian star = prefab.GetComponent<Kardashian>();
		star.cameraman1 = GameScene.CustomerPrefab<Cameraman>("Cameraman", 23, "M");
		star.cameraman2 = star.cameraman1;
		return prefab;
	}

	/// <summary>The smashing hand the sumo and Kim show: a child with its own animator (its clip ends).</summary>
	static GameObject WithHand(GameObject prefab)
	{
		GameObject hand = GameScene.Sprite(prefab, "Hand");
		hand.AddComponent<tk2dSpriteAnimator>();
		Sumo sumo = prefab.GetComponent<Sumo>();
		if (sumo != null) sumo.handOverlay = hand;
		else prefab.GetComponent<KimJongUn>().handOverlay = hand;
		return prefab;
	}
}
