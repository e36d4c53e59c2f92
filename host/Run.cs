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
		Effects();
		Obstruction();
		Prefab("Prefabs/DistanceHUD", typeof(Billboard), typeof(CrystalHudScript));
		Resources.Register("Materials/ObjectTransparency", new Material((Shader)null));

		GameObject environment = Make("Environment", null, typeof(EnvironmentColorController), typeof(BlobShadowManager));
		environment.GetComponent<BlobShadowManager>().shadow = Make("BlobShadow", environment.transform).transform;
		environment.GetComponent<BlobShadowManager>().shadow.gameObject.SetActive(true);
		roots.Add(environment);
		roots.Add(Paths());
		WorldContainer = Make("GameWorldContainer", null, typeof(GameWorldContainer));
		roots.Add(WorldContainer);
		GameObject floor = Make("InitialFloor", null, typeof(InitialFloor), typeof(BoxCollider));
		floor.tag = "Floor";
		floor.layer = LayerMask.NameToLayer("Floor");
		floor.GetComponent<BoxCollider>().size = new Vector3(12f, 0.2f, 50f);
		floor.GetComponent<BoxCollider>().center = new Vector3(0f, -0.1f, 25f);
		InitialFloor = floor.GetComponent<InitialFloor>();
		InitialFloor.eagle = Make("Eagle", floor.transform, typeof(Animator));
		roots.Add(floor);
		roots.Add(Pool());
		Player = BuildPlayer();
		roots.Add(Player);
		return roots;
	}

	// CharacterScript.Awake instantiates the effects: coin bursts with animators, the pickup particles
	static void Effects()
	{
		GameObject effects = Prefab("Prefabs/CharacterEffects");
		CharacterEffectsController controller = effects.AddComponent<CharacterEffectsController>();
		GameObject[] bursts = new GameObject[4];
		for (int i = 0; i < bursts.Length; i++)
			bursts[i] = Part(effects, "CoinBurst" + i, Vector3.zero, typeof(Animator));
		Set(controller, "m_coinBursts", bursts);
		foreach (string field in new[] { "m_magnetEffect", "m_multiplierEffect", "m_objectCollectionEffect" })
			Set(controller, field, Part(effects, field, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
	}

	// ObstructionHandler instantiates it at the first run: a trigger with a sub-trigger child
	static void Obstruction()
	{
		GameObject trigger = Prefab("Prefabs/ObstructionTrigger");
		Trigger(trigger, Vector3.one);
		trigger.AddComponent<Rigidbody>().isKinematic = true;
		GameObject sub = Part(trigger, "SubTrigger", Vector3.zero, typeof(ObstructionSubTrigger));
		Trigger(sub, Vector3.one);
		trigger.AddComponent<ObstructionTrigger>().subTrigger = sub.GetComponent<ObstructionSubTrigger>();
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
		CharacterController controller = player.GetComponent<CharacterController>();
		controller.center = new Vector3(0f, 0.9f, 0f);
		controller.height = 1.8f;
		controller.radius = 0.5f;
		GameObject magnet = Part(player, "CoinMagnet", Vector3.zero, typeof(Rigidbody));
		magnet.layer = LayerMask.NameToLayer("CoinMagnet");
		magnet.GetComponent<Rigidbody>().isKinematic = true;
		Trigger(magnet, new Vector3(8f, 3f, 8f));
		// off until the coin magnet power-up switches it on (PlayerPowerUps.CoinMagnet)
		magnet.SetActive(false);
		PlayerPowerUps powerUps = player.GetComponent<PlayerPowerUps>();
		powerUps.m_shield = Make("Shield", player.transform, typeof(Animator));
		powerUps.m_coinMagnet = magnet;
		CharacterScript script = player.GetComponent<CharacterScript>();
		script.characterParent = Part(player, "CharacterParent", Vector3.zero).transform;
		script.topFocusPoint = Part(player, "TopFocusPoint", new Vector3(0f, 1.8f, 0f)).transform;
		script.highTopFocusPoint = Part(player, "HighTopFocusPoint", new Vector3(0f, 3f, 0f)).transform;
		script.midFocusPoint = Part(player, "MidFocusPoint", new Vector3(0f, 0.9f, 0f)).transform;
		script.forwardFocusPoint = Part(player, "ForwardFocusPoint", new Vector3(0f, 0.9f, 5f)).transform;
		script.bottomFocusPoint = Part(player, "BottomFocusPoint", Vector3.zero).transform;
		script.m_effectsPositionForEagle = Part(player, "EffectsPositionForEagle", new Vector3(0f, 1f, 0f)).transform;

		SwapPlayerEquipment swap = player.GetComponent<SwapPlayerEquipment>();
		swap.m_characterModels = new[] { Character(player, "Rocco"), Character(player, "Ricci") };
		List<GameObject> boards = new List<GameObject>();
		foreach (CharacterType t in Enum.GetValues(typeof(CharacterType)))
			if (t >= CharacterType.SKATEBOARD_DEFAULT)
				boards.Add(Prefab("Prefabs/Skateboards/" + t));
		swap.m_skateboardModels = boards.ToArray();
		return player;
	}

	// the player's character: a model the game's events animate, with the events of its drop-in clips
	static GameObject Character(GameObject player, string name)
	{
		GameObject model = Model(player.transform, name);
		CharacterAnimation animation = model.AddComponent<CharacterAnimation>();
		model.AddComponent<CharacterAnimationEventHandler>();
		Animator animator = model.GetComponent<Animator>();
		// the drop-in clip's animation events: the camera follows, then the character walks onto the ramp
		animator.AddClipEvent("BeginDropIn", 0.5f, "DropInCamera");
		animator.AddClipEvent("BeginDropIn", 1f, "DropInWalk");
		// the eagle drop-in clip's: the character lets go of the eagle as it arrives, switches over, then hovers
		foreach (EventServer.EagleDropInPhase phase in new[] { EventServer.EagleDropInPhase.DismountStart,
			EventServer.EagleDropInPhase.DismountSwitch, EventServer.EagleDropInPhase.HoverStart })
			animator.AddClipEvent("EagleDropIn_Start", 3f + 1.5f * (int)phase, "EagleDropInAnimationEvent", (int)phase);
		SpiritClips(animator);
		// the rides' clips: each mount ends, and each dismount completes, after half a second, naming the animal
		foreach (AnimalSpirit animal in new[] { AnimalSpirit.BUFFALO, AnimalSpirit.WOLF, AnimalSpirit.EAGLE })
		{
			foreach (EventServer.MountType mount in Enum.GetValues(typeof(EventServer.MountType)))
				animator.AddClipEvent(animal.ToString().ToLower() + "_mount_" + mount.ToString().ToLower() + "_start", 0.5f,
					"AnimalMountFinish", 0, animal.ToString());
			animator.AddClipEvent(animal.ToString().ToLower() + "_dismount", 0.5f, "AnimalDismountComplete", 0, animal.ToString());
		}
		animation.skateboardContainer = model.transform.Find("Skateboard").gameObject;
		animation.lowPoly01 = model.transform.Find("LowPoly01").gameObject;
		animation.fullDetail = model.transform.Find("FullDetail").gameObject;
		animation.blobShadowTargets = new List<BlobShadowTarget>(model.GetComponentsInChildren<BlobShadowTarget>(true));
		return model;
	}

	// a character model: its skateboard (with the model's bone it moves onto at Start), low-poly model (with the mesh
	// exploder), full detail and shadow targets
	public static GameObject Model(Transform parent, string name)
	{
		GameObject model = Make(name, parent, typeof(Animator));
		Part(model, "Skateboard", Vector3.zero, typeof(Skateboard)).GetComponent<Skateboard>().skateboardDummy
			= Part(model, "SkateboardDummy", Vector3.zero).transform;
		GameObject lowPoly = Part(model, "LowPoly01", Vector3.zero, typeof(Animator), typeof(LODManager));
		lowPoly.GetComponent<LODManager>().meshExploder = Part(lowPoly, "Exploder", Vector3.zero, typeof(MeshExploder)).GetComponent<MeshExploder>();
		Part(model, "FullDetail", Vector3.zero);
		foreach (BlobShadowTarget.TargetType type in new[] { BlobShadowTarget.TargetType.SKATEBOARD, BlobShadowTarget.TargetType.TORSO,
			BlobShadowTarget.TargetType.CENTER })
			Part(model, type.ToString(), new Vector3(0f, type == BlobShadowTarget.TargetType.SKATEBOARD ? 0f : 1f, 0f), typeof(BlobShadowTarget))
				.GetComponent<BlobShadowTarget>().targetType = type;
		return model;
	}

	// a pool kind: the components on the prefab's root and its collider (trigger or solid), tag and layer
	class Kind
	{
		public Type[] components;
		public Vector3 size, center;
		public bool trigger = true;
		public string tag, layer;
		public Action<GameObject> wire;
	}

	// the pool: one prefab per key the segment files name, with the components its kind needs
	static GameObject Pool()
	{
		GameObject go = Make("ObjectsPoolManager", null, typeof(ObjectsPoolManager));
		ObjectsPoolManager pool = go.GetComponent<ObjectsPoolManager>();
		pool.objectPoolContainer = Make("ObjectPool", go.transform).transform;
		pool.objectPoolContainer.gameObject.SetActive(true);
		List<PooledResource> resources = new List<PooledResource>();
		foreach (KeyValuePair<string, Kind> kind in PoolKinds())
		{
			List<Type> components = new List<Type> { typeof(BoxCollider) };
			components.AddRange(kind.Value.components);
			components.Add(typeof(Visibility));
			GameObject prefab = Prefab("Prefabs/Pool/" + kind.Key);
			foreach (Type t in components)
				prefab.AddComponent(t);
			BoxCollider box = prefab.GetComponent<BoxCollider>();
			box.size = kind.Value.size;
			box.center = kind.Value.center;
			box.isTrigger = kind.Value.trigger;
			if (kind.Value.tag != null)
				prefab.tag = kind.Value.tag;
			if (kind.Value.layer != null)
				prefab.layer = LayerMask.NameToLayer(kind.Value.layer);
			Rigidbody body = prefab.GetComponent<Rigidbody>();
			if (body != null)
			{
				body.isKinematic = true;
				body.useGravity = false;
			}
			if (kind.Value.wire != null)
				kind.Value.wire(prefab);
			Fill(prefab);
			resources.Add(new PooledResource { key = kind.Key, resource = prefab, initialCount = 2 });
		}
		pool.segmentResources = resources.ToArray();
		GameObject desert = Prefab("Prefabs/OpenDesertScene", typeof(Visibility));
		pool.additionalResources = new[] { new PooledResource { key = "OPENDESERTSCENE", resource = desert, initialCount = 1 } };
		return go;
	}

	// an active child of the prefab with the components, at the local position
	static GameObject Part(GameObject parent, string name, Vector3 position, params Type[] components)
	{
		GameObject go = Make(name, parent.transform, components);
		go.transform.localPosition = position;
		go.SetActive(true);
		return go;
	}

	static BoxCollider Trigger(GameObject go, Vector3 size)
	{
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return box;
	}

	// the pool keys the segment files name
	static Dictionary<string, Kind> PoolKinds()
	{
		Vector3 item = new Vector3(1.5f, 1.5f, 1.5f), tunnel = new Vector3(12f, 4f, 60f);
		return new Dictionary<string, Kind> {
			{ "ROAD", new Kind { components = new Type[0], size = new Vector3(12f, 0.2f, 12.5f), center = new Vector3(0f, -0.1f, 0f),
				trigger = false, tag = "Floor", layer = "Floor" } },
			{ "BARRIER", new Kind { components = new[] { typeof(HitableObstacles), typeof(Rigidbody) }, size = new Vector3(2f, 1f, 0.5f),
				center = new Vector3(0f, 0.5f, 0f), tag = "Breakable", layer = "Obstacle", wire = go => Part(go, "Shatter", Vector3.zero, typeof(MeshExploder)) } },
			{ "BEAM", new Kind { components = new[] { typeof(HitableObstacles), typeof(Rigidbody) }, size = new Vector3(2f, 1.2f, 0.5f),
				center = new Vector3(0f, 1.6f, 0f), tag = "Breakable", layer = "Obstacle" } },
			{ "ROCK", new Kind { components = new[] { typeof(HitableObstacles), typeof(Rigidbody) }, size = new Vector3(2f, 3f, 2f),
				center = new Vector3(0f, 1.5f, 0f), tag = "Breakable", layer = "Obstacle" } },
			// a hole's trigger reaches just above the ground, so a player running on over it is met (HitableHoles) and one in the
			// air is not: the stand-in's ground has no gap to fall through
			{ "HOLE", new Kind { components = new[] { typeof(HitableHoles) }, size = new Vector3(12f, 1.1f, 50f), center = new Vector3(0f, -0.45f, 0f),
				layer = "Obstacle" } },
			{ "CURRENCY", new Kind { components = new[] { typeof(CurrencyBehaviour), typeof(Rigidbody) }, size = Vector3.one, layer = "Collectable",
				wire = go => go.GetComponent<CurrencyBehaviour>().m_currencyMesh = Part(go, "Mesh", Vector3.zero) } },
			{ "POWERUP", new Kind { components = new[] { typeof(PowerUpBehaviour), typeof(Rigidbody) }, size = item, layer = "Collectable" } },
			{ "MYSTERYBOX", new Kind { components = new[] { typeof(ItemBehaviour), typeof(Animator) }, size = item, layer = "Collectable",
				wire = go => go.GetComponent<ItemBehaviour>().itemType = ItemType.MYSTERYBOX } },
			{ "GRIND", new Kind { components = new[] { typeof(HitableGrinds) }, size = new Vector3(2f, 2f, 45f), center = new Vector3(0f, 1f, 22.5f) } },
			{ "GRINDEND", new Kind { components = new[] { typeof(HitableEndGrind) }, size = new Vector3(2f, 2f, 1f) } },
			{ "RAMP", new Kind { components = new[] { typeof(HitableRamp) }, size = new Vector3(2f, 1f, 10f), center = new Vector3(0f, 0.5f, 5f) } },
			{ "DOUBLERAMP", new Kind { components = new[] { typeof(HitableDoubleRamp), typeof(Rigidbody) }, size = new Vector3(2f, 1f, 4f),
				layer = "Obstacle" } },
			{ "SUPERJUMP", new Kind { components = new[] { typeof(HitableSuperJump) }, size = new Vector3(12f, 2f, 2f) } },
			{ "TUNNEL", new Kind { components = new[] { typeof(HitableDoubleSegmentTrigger) }, size = tunnel, center = new Vector3(0f, 2f, 30f) } },
			{ "HIGHTUNNEL", new Kind { components = new[] { typeof(HitableDoubleHighSegmentTrigger) }, size = tunnel, center = new Vector3(0f, 2f, 30f) } },
			{ "WATER", new Kind { components = new[] { typeof(HitableWater) }, size = new Vector3(12f, 2f, 30f), center = new Vector3(0f, 0f, 15f) } },
			{ "BUFFALO", new Kind { components = new[] { typeof(BuffaloPowerUp), typeof(Rigidbody) }, size = new Vector3(2f, 2f, 3f),
				center = new Vector3(0f, 1f, 0f), wire = Buffalo } },
			{ "WOLF", new Kind { components = new[] { typeof(WolfPowerUp), typeof(Rigidbody) }, size = new Vector3(2f, 2f, 3f),
				center = new Vector3(0f, 1f, 0f), wire = Wolf } },
			{ "EAGLE", new Kind { components = new[] { typeof(EaglePowerUp), typeof(Rigidbody) }, size = new Vector3(3f, 2f, 3f),
				center = new Vector3(0f, 1f, 0f), wire = Eagle } },
			{ "SPIRITGATE", new Kind { components = new[] { typeof(SpiritJumpGateTrigger), typeof(SpiritGate) }, size = new Vector3(12f, 4f, 2f),
				wire = Gate } },
		};
	}

	// an animal's prefab wakes it at the segments' distance from the player (MapManager sets a segment's own over it)
	static void Buffalo(GameObject go)
	{
		BuffaloPowerUp buffalo = go.GetComponent<BuffaloPowerUp>();
		buffalo.m_PlayerDistance = 50f;
		buffalo.m_type = PowerUpType.INVINCIBLE;
		buffalo.m_buffalo = Part(go, "Buffalo", Vector3.zero, typeof(Animator), typeof(LandAnimalAnimation)).transform;
		buffalo.animalAnimation = buffalo.m_buffalo.GetComponent<LandAnimalAnimation>();
		buffalo.friendsContainer = Part(go, "Friends", Vector3.zero);
		buffalo.friendsOfTheBuffalo = new[] { Part(buffalo.friendsContainer, "Friend0", new Vector3(-2f, 0f, 0f)),
			Part(buffalo.friendsContainer, "Friend1", new Vector3(2f, 0f, 0f)) };
		// standing on the floor: DemolitionAnimal removes whatever else it touches
		Trigger(Part(go, "Demolition", new Vector3(0f, 1f, 0f), typeof(DemolitionAnimal)), new Vector3(2f, 2f, 3f));
	}

	static void Wolf(GameObject go)
	{
		WolfPowerUp wolf = go.GetComponent<WolfPowerUp>();
		wolf.m_PlayerDistance = 40f;
		wolf.m_type = PowerUpType.HIGH_JUMP;
		wolf.animalAnimation = Part(go, "Wolf", Vector3.zero, typeof(Animator), typeof(WolfAnimation)).GetComponent<WolfAnimation>();
		GameObject height = Part(go, "HeightAdjustment", new Vector3(0f, 0.5f, 1f), typeof(HeightAdjustmentTrigger));
		Trigger(height, Vector3.one);
		wolf.m_heightAdjustmentTrigger = height.GetComponent<HeightAdjustmentTrigger>();
	}

	static void Eagle(GameObject go)
	{
		EaglePowerUp eagle = go.GetComponent<EaglePowerUp>();
		eagle.m_PlayerDistance = 45f;
		eagle.m_type = PowerUpType.SHOOT_UP_AND_FLY;
		FlyingAnimalAnimation animation = Part(go, "Eagle", Vector3.zero, typeof(Animator), typeof(FlyingAnimalAnimation)).GetComponent<FlyingAnimalAnimation>();
		eagle.animalAnimation = animation;
		animation.coinTrigger = Trigger(Part(animation.gameObject, "CoinTrigger", Vector3.zero), new Vector3(3f, 3f, 3f));
	}

	// the spirit gate: its trigger lifts the player to the end point at the top (ARRIVAL), where the spirit of the mission
	// hands over the crystal, itself a trigger the waiting player meets (CRYSTAL_RECEIVE); the player drops back in along
	// the gate's own path, registered for SPIRIT_JUMP_PLAYER_DROP_IN when the gate is placed
	static void Gate(GameObject go)
	{
		SpiritJumpGateTrigger gate = go.GetComponent<SpiritJumpGateTrigger>();
		gate.phase = StateGiftToSpirit.SpiritJumpPhase.GOING_UP;
		gate.gateTransform = Part(go, "Gate", Vector3.zero).transform;
		Vector3 top = new Vector3(0f, 40f, 60f);
		GameObject end = Part(go, "EndPoint", top, typeof(SpiritJumpGateTrigger));
		Trigger(end, new Vector3(12f, 4f, 2f));
		end.GetComponent<SpiritJumpGateTrigger>().phase = StateGiftToSpirit.SpiritJumpPhase.ARRIVAL;
		gate.endPoint = end.transform;
		// kept on the track until the player has dropped back in past the path's end
		go.GetComponent<Visibility>().removeDistance = 120f;

		SpiritGate spiritGate = go.GetComponent<SpiritGate>();
		int count = (int)AnimalSpirit.COUNT;
		spiritGate.spirits = new GameObject[count];
		spiritGate.offerings = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			// the spirit's crystal clip hands the crystal over through its event
			spiritGate.spirits[i] = Part(go, (AnimalSpirit)i + "Spirit", top + new Vector3(0f, 0f, 10f), typeof(Animator), typeof(SpiritOfferingEvents));
			spiritGate.spirits[i].GetComponent<Animator>().AddClipEvent("Crystal", 1.5f, "Crystal");
			spiritGate.offerings[i] = Part(go, (AnimalSpirit)i + "Offering", top + new Vector3(0f, 0f, 5f), typeof(Animator));
		}
		spiritGate.crystal = Part(go, "Crystal", top, typeof(Animator), typeof(SpiritJumpGateTrigger));
		Trigger(spiritGate.crystal, Vector3.one);
		spiritGate.crystal.GetComponent<SpiritJumpGateTrigger>().phase = StateGiftToSpirit.SpiritJumpPhase.CRYSTAL_RECEIVE;
		GameObject font = Part(go, "SkateFont", top + new Vector3(0f, 5f, 15f), typeof(SpiritGateMessageGenerator));
		// the message's text is art: one blank line
		font.GetComponent<SpiritGateMessageGenerator>().messages = new[] { new SpiritGateMessage {
			messageLines = new[] { new SpiritGateMessageLine { text = string.Empty } } } };
		Fill(font);
		spiritGate.skateFont = font.GetComponent<SpiritGateMessageGenerator>();

		GameObject path = Part(go, "DropInPath", Vector3.zero, typeof(LeanTweenPath), typeof(LTAnimationPath));
		path.GetComponent<LTAnimationPath>().animationID = LTAnimationID.SPIRIT_JUMP_PLAYER_DROP_IN;
		Vector3[] points = { top, top + new Vector3(0f, 0f, 20f), new Vector3(0f, 10f, 90f), new Vector3(0f, 0f, 100f) };
		path.GetComponent<LeanTweenPath>().pts = Array.ConvertAll(points, p => Part(path, "pt", p).transform);
	}

	// the character's spirit clips: the offering clip hands the gift over, then the character jumps back down
	static void SpiritClips(Animator animator)
	{
		animator.AddClipEvent("SpiritOffering", 1f, "SpiritOfferingAnimationEvent");
		animator.AddClipEvent("SpiritOffering", 4f, "SpiritDropIn");
	}
}
