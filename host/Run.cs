// The start's stand-in for the run's part of the game's Unity scene: the player with its character and skateboard
// models, the world container, the starting floor, the object pool and its prefabs, the animation paths, and the
// prefabs the run loads from Resources. Prefabs are blank objects carrying the game's components.
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneBuilder;

public static class Run
{
	public static GameObject Player { get; private set; }
	public static GameObject WorldContainer { get; private set; }
	public static InitialFloor InitialFloor { get; private set; }

	public static List<GameObject> BuildWorld()
	{
		List<GameObject> roots = new List<GameObject>();
		Prefab("Prefabs/CharacterEffects", typeof(CharacterEffectsController));
		Prefab("Prefabs/ObstructionTrigger", typeof(ObstructionTrigger));
		Prefab("Prefabs/DistanceHUD", typeof(Billboard), typeof(CrystalHudScript));
		Resources.Register("Materials/ObjectTransparency", new Material((Shader)null));

		roots.Add(Make("Environment", null, typeof(EnvironmentColorController), typeof(BlobShadowManager)));
		roots.Add(Paths());
		WorldContainer = Make("GameWorldContainer", null, typeof(GameWorldContainer));
		roots.Add(WorldContainer);
		GameObject floor = Make("InitialFloor", null, typeof(InitialFloor));
		InitialFloor = floor.GetComponent<InitialFloor>();
		InitialFloor.eagle = Make("Eagle", floor.transform);
		roots.Add(floor);
		roots.Add(Pool());
		Player = BuildPlayer();
		roots.Add(Player);
		return roots;
	}

	// one LeanTweenPath per animation id, four points each
	static GameObject Paths()
	{
		GameObject go = Make("LTAnimations", null, typeof(LTAnimations));
		foreach (LTAnimationID id in Enum.GetValues(typeof(LTAnimationID)))
		{
			GameObject path = Make(id.ToString(), go.transform, typeof(LeanTweenPath), typeof(LTAnimationPath));
			path.GetComponent<LTAnimationPath>().animationID = id;
			Transform[] pts = new Transform[4];
			for (int i = 0; i < pts.Length; i++)
			{
				pts[i] = new GameObject("pt" + i).transform;
				pts[i].SetParent(path.transform, false);
				pts[i].localPosition = new Vector3(0f, i, i * 2f);
			}
			path.GetComponent<LeanTweenPath>().pts = pts;
			path.SetActive(true);
		}
		return go;
	}

	static GameObject BuildPlayer()
	{
		GameObject player = Make("Player", null, typeof(CharacterController), typeof(CharacterScript), typeof(SwapPlayerEquipment),
			typeof(PlayerPowerUps));
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		GameObject magnet = Make("CoinMagnet", player.transform, typeof(BoxCollider));
		magnet.layer = LayerMask.NameToLayer("CoinMagnet");
		magnet.SetActive(true);
		PlayerPowerUps powerUps = player.GetComponent<PlayerPowerUps>();
		powerUps.m_shield = Make("Shield", player.transform, typeof(Animator));
		powerUps.m_coinMagnet = magnet;
		CharacterScript script = player.GetComponent<CharacterScript>();
		script.characterParent = Make("CharacterParent", player.transform).transform;
		script.characterParent.gameObject.SetActive(true);

		SwapPlayerEquipment swap = player.GetComponent<SwapPlayerEquipment>();
		swap.m_characterModels = new[] { Character(player, "Rocco"), Character(player, "Ricci") };
		List<GameObject> boards = new List<GameObject>();
		foreach (CharacterType t in Enum.GetValues(typeof(CharacterType)))
			if (t >= CharacterType.SKATEBOARD_DEFAULT)
				boards.Add(Prefab("Prefabs/Skateboards/" + t));
		swap.m_skateboardModels = boards.ToArray();
		return player;
	}

	static GameObject Character(GameObject player, string name)
	{
		GameObject model = Make(name, player.transform, typeof(Animator), typeof(CharacterAnimation), typeof(CharacterAnimationEventHandler));
		GameObject board = Make("Skateboard", model.transform, typeof(Skateboard));
		board.SetActive(true);
		model.GetComponent<CharacterAnimation>().skateboardContainer = board;
		return model;
	}

	// the pool: one prefab per key the segment files name, with the components its kind needs
	static GameObject Pool()
	{
		GameObject go = Make("ObjectsPoolManager", null, typeof(ObjectsPoolManager));
		ObjectsPoolManager pool = go.GetComponent<ObjectsPoolManager>();
		pool.objectPoolContainer = Make("ObjectPool", go.transform).transform;
		pool.objectPoolContainer.gameObject.SetActive(true);
		List<PooledResource> resources = new List<PooledResource>();
		foreach (KeyValuePair<string, Type[]> kind in PoolKinds())
		{
			List<Type> components = new List<Type> { typeof(BoxCollider), typeof(Visibility) };
			components.AddRange(kind.Value);
			GameObject prefab = Prefab("Prefabs/Pool/" + kind.Key, components.ToArray());
			resources.Add(new PooledResource { key = kind.Key, resource = prefab, initialCount = 2 });
		}
		pool.segmentResources = resources.ToArray();
		return go;
	}

	// filled from the segment files' pool keys
	static Dictionary<string, Type[]> PoolKinds()
	{
		return new Dictionary<string, Type[]>();
	}
}
