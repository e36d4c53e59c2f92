// The start's stand-in for the game's Unity scene and prefabs: builds in code the objects the scene held (managers and
// singletons, the GameLogic object with its components, the player, the camera, the object pool, the UI manager with
// its panels and modal prefabs), with blank placeholders for art, then activates them as a scene load does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static class Scene
{
	// the backend stand-in (or the one GAME_SERVER_URL names), with SIServer pointed at it
	public static GameServer.BackendServer StartBackend()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		GameServer.BackendServer server = null;
		if (string.IsNullOrEmpty(url))
		{
			server = GameServer.BackendServer.Start();
			url = server.Url;
		}
		SIServer.productionServerUrl = SIServer.stagingServerUrl = url.TrimEnd('/');
		return server;
	}

	public static void Build()
	{
		// the project's layer collision matrix: the player on a super start (StateSuperStartPW) meets no obstacle
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerSuperStart"), LayerMask.NameToLayer("Obstacle"));
		List<GameObject> roots = new List<GameObject>();
		roots.Add(Make("Managers", null, typeof(SoundManager), typeof(AudioManager), typeof(MusicManager),
			typeof(LocalNotificationManager), typeof(AnalyticsManager)));
		roots.Add(BuildCamera());
		roots.Add(BuildUI());
		roots.AddRange(Run.BuildWorld());
		roots.Add(BuildGameLogic());
		foreach (GameObject root in roots)
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				Fill(t.gameObject);
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	// Example.cs's demo scene: the demo and the cube it moves and colours, nothing more
	public static void BuildExample()
	{
		GameObject cube = Make("Cube", null, typeof(MeshRenderer));
		GameObject demo = Make("Example", null, typeof(Example));
		demo.GetComponent<Example>().transformExample = cube.transform;
		cube.SetActive(true);
		demo.SetActive(true);
	}

	static GameObject BuildCamera()
	{
		GameObject rig = Make("CameraRig", null, typeof(SmoothFollowCamera), typeof(CameraAnimation), typeof(ObstructionHandler));
		GameObject container = Make("CameraContainer", rig.transform, typeof(CameraShake), typeof(Waver));
		GameObject camera = Make("Main Camera", container.transform, typeof(Camera));
		camera.tag = "MainCamera";
		camera.SetActive(true);
		container.SetActive(true);
		container.GetComponent<CameraShake>().shakeTransform = camera.transform;
		rig.GetComponent<CameraAnimation>().cameraContainer = container;
		rig.GetComponent<CameraAnimation>().m_cameraFlash = Make("CameraFlash", rig.transform, typeof(Image), typeof(CameraFlash));
		rig.GetComponent<CameraAnimation>().m_cameraFlash.SetActive(true);
		return rig;
	}

	static GameObject BuildGameLogic()
	{
		GameObject go = Make("GameLogic", null, typeof(Constants), typeof(EasingCurves), typeof(MovementParameters),
			typeof(GameDataManager), typeof(LoadDataManager), typeof(SaveDataManager), typeof(MissionsHandler),
			typeof(ObjectsCollector), typeof(ItemManager), typeof(AdsManager), typeof(LifeForce), typeof(SegmentLoaderInGame),
			typeof(InputManager), typeof(TouchGestures), typeof(GameLogic));
		GameLogic gameLogic = go.GetComponent<GameLogic>();
		gameLogic.player = Run.Player;
		gameLogic.gameObjectsContainer = Run.WorldContainer;
		gameLogic.initialFloor = Run.InitialFloor;
		return go;
	}

	#region UI
	static readonly Type[] s_mainPanels = { typeof(MainScreen), typeof(SummaryScreen), typeof(UpgradeScreen), typeof(MissionScreen),
		typeof(LifeForceScreen), typeof(LeaderboardsScreen), typeof(SettingsScreen), typeof(SocialRewardScreen),
		typeof(SyncConflictScreen), typeof(WatchAdRewardScreen), typeof(ShareEnergyScreen), typeof(EagleDropInPanel),
		typeof(PaidPlayerRewardScreen) };
	static readonly Type[] s_ingamePanels = { typeof(HUDScreen), typeof(TutorialPanel), typeof(ConfirmationWindow),
		typeof(ErrorWindow), typeof(MessageNotifyScreen), typeof(QuitGame) };
	static readonly Type[] s_modals = { typeof(ChooseCharacterScreen), typeof(WisdomCrystalScreen), typeof(ReincarnateWindow),
		typeof(CountDownWindow), typeof(MissionsWindow), typeof(HighScoreScreen), typeof(UnlockScreen), typeof(MysteryBoxScreen),
		typeof(StarterSaleWindow), typeof(SpiritScreen), typeof(MissionCompletedWindow) };

	static GameObject BuildUI()
	{
		GameObject ui = Make("UI", null, typeof(Canvas), typeof(ModalQueue), typeof(newUIManager));
		// the canvas's camera: the UI and its 3-D models lie ahead of it
		GameObject camera = Make("UICamera", ui.transform, typeof(Camera));
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		camera.SetActive(true);
		ui.GetComponent<Canvas>().worldCamera = camera.GetComponent<Camera>();
		foreach (string field in new[] { "m_MenuBackground", "m_GameScreenShot" })
		{
			GameObject image = Make(field, ui.transform, typeof(RawImage));
			image.GetComponent<RawImage>().material = new Material((Shader)null);
			Set(ui.GetComponent<newUIManager>(), field, image.GetComponent<RawImage>());
		}
		GameObject main = Make("mainUI", ui.transform, typeof(mainUI));
		GameObject ingame = Make("ingameUI", ui.transform, typeof(ingameUI));
		main.SetActive(true);
		ingame.SetActive(true);
		Set(ui.GetComponent<newUIManager>(), "m_mainUI", main.GetComponent<mainUI>());
		Set(ui.GetComponent<newUIManager>(), "m_ingameUI", ingame.GetComponent<ingameUI>());
		Set(main.GetComponent<mainUI>(), "menuPrefabs", Array.ConvertAll(s_mainPanels, t => Screen(t)));
		Set(ingame.GetComponent<ingameUI>(), "menuPrefabs", Array.ConvertAll(s_ingamePanels, t => Screen(t)));
		foreach (Type t in s_modals)
			Screen(t);

		Make("EventSystem", ui.transform, typeof(UnityEngine.EventSystems.EventSystem)).SetActive(true);
		GameObject screenLock = Make("IAPScreenLock", ui.transform, typeof(IAPScreenLock));
		Fill(screenLock);
		UI.Wire(screenLock, typeof(IAPScreenLock));
		screenLock.SetActive(true);
		GameObject loader = Make("InitialLoadDisplay", ui.transform, typeof(InitialLoadDisplay));
		loader.SetActive(true);
		foreach (Type t in new[] { typeof(PyramidUIBackground), typeof(LifeForceUIBackground), typeof(HighScoreUIBackground),
			typeof(UnlockUIBackground), typeof(DreidelUIBackground) })
			Make(t.Name, ui.transform, t).SetActive(true);
		return ui;
	}

	// a screen's prefab: the screen, a ModalViewGUIPrefab for the pop-ups and modals, its parts wired
	static GameObject Screen(Type type)
	{
		bool modal = Array.IndexOf(s_modals, type) >= 0 || type == typeof(ConfirmationWindow) || type == typeof(ErrorWindow)
			|| type == typeof(MessageNotifyScreen) || type == typeof(QuitGame);
		List<Type> components = new List<Type> { type };
		if (type == typeof(UpgradeScreen))
			components.Insert(0, typeof(UIStoreMenu));
		if (type == typeof(MissionCompletedWindow))
			components.Add(typeof(ModalViewGUIPrefabText));
		else if (modal)
			components.Add(typeof(ModalViewGUIPrefab));
		GameObject prefab = Prefab("Prefabs/UI/" + type.Name, components.ToArray());
		UI.Wire(prefab, type);
		return prefab;
	}
	#endregion
}
