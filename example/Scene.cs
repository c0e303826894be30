// Builds in code what the game's Unity scene and prefabs held: the objects the scripts look up by
// name or tag, the components they get and the public fields they read. Art is blank: textures are
// 1 x 1 placeholders, styles are named after the fields that hold them. Menu items sit in screen
// space (0..1, origin bottom left) as GUITextures; the track is in world units (lanes at x -2, 0, 2,
// ground tops at y 0).
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Templates kept between build steps so that later steps can store them in components' prefab
	/// fields; each stays null until its own step has run.
	/// </summary>
	private static GameObject runnerStorm, water, eagle, friendBoard, coinBox;
	/// <summary>
	/// Kept in the order zipzip, magnetic, x2, health, headStart; BuildTrack reads them by index,
	/// so that order must not change.
	/// </summary>
	private static GameObject[] powerUps;
	/// <summary>
	/// Both arrays use the same index: 0 main, 1 girl, 2 fox, 3 the fourth name; BuildCamera,
	/// BuildRunnersMenu and BuildGameOver rely on it.
	/// </summary>
	private static GameObject[] runners, guiRunners;
	/// <summary>
	/// One Material instance that CurvedControls.Mats and every MeshRenderer made by Model share,
	/// so a vector set on it reaches all of them; Program reads its _ExColor to print the light.
	/// </summary>
	private static Material trackMaterial = new Material();

	public static void Build()
	{
		// These steps depend on each other in this order: BuildTemplates fills runners, water and
		// friendBoard for BuildCamera and eagle and guiRunners for the menus; BuildPickups fills
		// coinBox and powerUps before BuildTrack reads them, since BuildTrack indexes powerUps and
		// would fail on a null array; and the camera must exist before BuildTrack and BuildMenus
		// take its GroundGenerator and GameLogic.
		BuildServices();
		BuildTemplates();
		GameObject camera = BuildCamera();
		// The start point is at z 2, five units ahead of the chaser and the camera, which both sit
		// at z -3.
		Obj("characterStartPoint", null, 0f, 0f, 2f);
		BuildChaser();
		BuildPickups();
		BuildTrack(camera);
		BuildHud();
		BuildMenus(camera.GetComponent<GameLogic>());
	}

	// ---- helpers ----

	private static GameObject Obj(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		// Set after parenting, so x, y and z are relative to the parent when there is one and are
		// world coordinates when there is none.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	private static GameObject Template(string name)
	{
		// Each template goes through Host.MakeTemplate, and the object it returns is what callers
		// tag, fill and store.
		return Host.MakeTemplate(new GameObject(name));
	}

	private static GameObject Tagged(GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	private static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>Adds a behaviour and fills its empty GUIStyle, GUISkin and Texture fields with placeholders named after the fields.</summary>
	private static T Add<T>(GameObject go) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		// Only public instance fields are scanned; private and static fields are left alone.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// A field that already holds a value, for example from its initializer, keeps it; only
			// nulls get a placeholder, and callers that assign fields after Add returns overwrite
			// the placeholders.
			if (f.GetValue(c) != null) continue;
			// The GUIStyle is named after the field, so drawn controls can be found by that field
			// name.
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle(f.Name));
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin());
			else if (typeof(Texture).IsAssignableFrom(f.FieldType)) f.SetValue(c, Blank(f.Name));
		}
		return c;
	}

	private static Texture2D Blank(string name)
	{
		// A 1 x 1 texture whose only content that matters is its name.
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	/// <summary>A GUITexture button centred at (x, y) of the screen, w x h pixels, with its click event.</summary>
	private static GameObject Button(string name, Transform parent, float x, float y, float w, float h)
	{
		// Placed at z 1, in front of the menu backgrounds at z 0.
		GameObject go = Obj(name, parent, x, y, 1f);
		GUITexture gt = go.AddComponent<GUITexture>();
		gt.texture = Blank(name);
		// The inset starts at minus half the width and height, so the texture is centred on the
		// position: for a 200 x 100 button it is (-100, -50, 200, 100).
		gt.pixelInset = new Rect(-w / 2f, -h / 2f, w, h);
		// Program finds buttons through ButtonClickEvent.button and taps them by GameObject name;
		// names such as backBtn, playBtn and mainBtn are used in several menus, and Program puts
		// the copy that belongs to the current menu first.
		go.AddComponent<ButtonClickEvent>().button = gt;
		return go;
	}

	private static EasyFontTextMesh Text(string name, Transform parent, float x, float y)
	{
		return Obj(name, parent, x, y, 1f).AddComponent<EasyFontTextMesh>();
	}

	private static GUIText GuiText(string name, Transform parent, float x, float y)
	{
		GUIText t = Obj(name, parent, x, y, 1f).AddComponent<GUIText>();
		// Every GUIText made here uses font size 20.
		t.fontSize = 20;
		return t;
	}

	private static T Menu<T>(string name, int stateId) where T : BaseMenuControl, new()
	{
		// Each menu root starts inactive and tagged noAnimGui; of the menus built here, only
		// BuildSplash switches its root back on.
		GameObject root = Tagged(Inactive(new GameObject(name)), "noAnimGui");
		T menu = Add<T>(root);
		// Links the menu to one GameLogic state constant; Program compares this with
		// GameLogic.CURRENT_GAME_STATE to decide which menu's buttons come first.
		menu.MenuStateId = stateId;
		return menu;
	}

	private static AudioClip Clip(string name)
	{
		// The clip carries nothing but its name, which is what tells one sound from another.
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	private static SphereCollider Trigger(GameObject go, float radius)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		// The sphere is centred on the pivot until a caller moves center; Coin and PowerUp raise
		// it to y 0.6.
		c.isTrigger = true;
		c.radius = radius;
		return c;
	}

	private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		// center is local to the object; most callers pass half the height as y, which puts the
		// box's bottom on the pivot.
		b.center = center;
		b.size = size;
		return b;
	}

	/// <summary>A rigidbody and a standing capsule 0.1 above the pivot, as the runners and the chaser have.</summary>
	private static void Body(GameObject go)
	{
		go.AddComponent<Rigidbody>();
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		// A centre of 1.1 with a height of 2 spans y 0.1 to 2.1, so a pivot resting on a ground
		// top at y 0 leaves the capsule 0.1 clear of it.
		capsule.center = new Vector3(0f, 1.1f, 0f);
		capsule.radius = 0.4f;
		capsule.height = 2f;
	}

	private static ParticleSystem Particles(string name, Transform parent)
	{
		// Particle emitters sit 1 above their parent's pivot.
		return Obj(name, parent, 0f, 1f, 0f).AddComponent<ParticleSystem>();
	}

	private static GameObject Model(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = Obj(name, parent, x, y, z);
		// The same material instance is assigned to every model, never a copy.
		go.AddComponent<MeshRenderer>().sharedMaterial = trackMaterial;
		return go;
	}

	// ---- services ----

	private static void BuildServices()
	{
		Add<ADListener>(new GameObject("ADListener"));
		Add<GameData>(new GameObject("GameData"));
		Add<GooglePlusHelper>(new GameObject("GooglePlusHelper"));
		// Mats holds just the shared trackMaterial, which Program indexes as Mats[0].
		Add<CurvedControls>(new GameObject("curvedWorld")).Mats = new Material[] { trackMaterial };
		MissionControl missions = Add<MissionControl>(new GameObject("missionControl"));
		GameObject board = Inactive(new GameObject("missionBoard"));
		// The board starts inactive and is given an animation clip length of 3.
		board.AddComponent<Animation>().clipLength = 3f;
		MissionPanelControl panel = Add<MissionPanelControl>(board);
		panel.title = GuiText("missionTitle", board.transform, 0.5f, 0.9f);
		panel.title.text = "MISSION COMPLETED";
		panel.description = GuiText("missionDescription", board.transform, 0.5f, 0.85f);
		missions.missionBoard = board;
	}

	// ---- runners, chaser, eagle, storm, water, friend board ----

	private static void BuildTemplates()
	{
		runnerStorm = Template("stormPrefab");
		StormControl storm = Add<StormControl>(runnerStorm);
		// Three storm parts at x -1, 0 and 1 (i - 1) and y 0.5, each a kinematic trigger sphere of
		// radius 0.8, stored in storms in that order.
		storm.storms = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject s = Obj("storm" + i, runnerStorm.transform, i - 1f, 0.5f, 0f);
			Trigger(s, 0.8f);
			s.AddComponent<Rigidbody>().isKinematic = true;
			Add<StromFollow>(s);
			storm.storms[i] = s;
		}

		water = Template("water");
		Add<WaterControl>(water);
		Model("waterSplash", water.transform, 0f, 0f, 0f);

		eagle = Tagged(Template("eaglePrefab"), "eagle");
		eagle.AddComponent<Animator>();
		Add<EagleController>(eagle);

		friendBoard = Tagged(Template("friendBoardPrefab"), "friendBoard");
		FriendBoard fb = Add<FriendBoard>(friendBoard);
		// The score holder is 3 above the board's pivot; the score text sits on the holder and the
		// picture plane 1 above it.
		fb.scoreTextHolder = Obj("scoreTextHolder", friendBoard.transform, 0f, 3f, 0f).transform;
		fb.friendScoreText = Text("friendScoreText", fb.scoreTextHolder, 0f, 0f);
		fb.picPlane = Model("picPlane", fb.scoreTextHolder, 0f, 1f, 0f);

		string[] names = { "mainCharacter", "girlCharacter", "foxCharacter", "zenciCharacter" };
		runners = new GameObject[4];
		guiRunners = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			runners[i] = BuildRunner(names[i]);
			// Capitalises the first letter, so mainCharacter becomes guiMainCharacter.
			guiRunners[i] = Template("gui" + char.ToUpper(names[i][0]) + names[i].Substring(1));
			guiRunners[i].AddComponent<Animator>();
			Model("body", guiRunners[i].transform, 0f, 1f, 0f);
		}
	}

	/// <summary>A runner: pivot at the feet, capsule 0.1 above it, the damage sphere in front at chest height.</summary>
	private static GameObject BuildRunner(string name)
	{
		GameObject r = Tagged(Template(name), "Player");
		Body(r);
		// The animator is given the isDeath to Base Layer.death pair; the chaser gets catch to
		// Base Layer.catch in the same way.
		r.AddComponent<Animator>().AddTransition("isDeath", "Base Layer.death");
		TombikController t = Add<TombikController>(r);
		// 0.01 above the pivot, just above a ground top at y 0, and ShadowPanelControl is told to
		// follow the runner.
		t.shadow = Obj("shadow", r.transform, 0f, 0.01f, 0f);
		Add<ShadowPanelControl>(t.shadow).target = r.transform;
		t.zipzip = Model("zipzip", r.transform, 0f, 0.2f, 0f);
		// At y 1.1, the capsule's centre height, and 0.4 forward with a radius of 0.3, so the
		// sphere spans z 0.1 to 0.7 and reaches 0.3 past the capsule's front face at 0.4.
		t.damageObject = Obj("damageObject", r.transform, 0f, 1.1f, 0.4f);
		t.damageObject.AddComponent<SphereCollider>().radius = 0.3f;
		t.magneticParticleSys = Particles("magneticParticles", r.transform);
		t.osurukParticleSys = Particles("osurukParticles", r.transform);
		t.collectCreditPs = Particles("collectCreditParticles", r.transform);
		// All four runners share the single storm template.
		t.stormPrefab = runnerStorm;
		Model("body", r.transform, 0f, 1f, 0f);
		return r;
	}

	private static void BuildChaser()
	{
		// The chaser is a live scene object rather than a template, tagged moruk; Program relies
		// on that tag and prints its position.
		GameObject m = Tagged(Obj("moruk", null, 0f, 0f, -3f), "moruk");
		Body(m);
		m.AddComponent<Animator>().AddTransition("catch", "Base Layer.catch");
		Add<MorukController>(m).shadow = Obj("shadow", m.transform, 0f, 0.01f, 0f);
		Model("body", m.transform, 0f, 1f, 0f);
	}

	// ---- camera: CameraControl, GameLogic, GroundGenerator and the music ----

	private static GameObject BuildCamera()
	{
		// The camera stands 2 up and 3 back, pitched 15 degrees down towards the track.
		GameObject cam = Tagged(Obj("Main Camera", null, 0f, 2f, -3f), "MainCamera");
		cam.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
		cam.AddComponent<Camera>();
		AudioSource music = cam.AddComponent<AudioSource>();
		music.clip = Clip("music");
		cam.AddComponent<Animation>().clipLength = 1f;
		CameraControl cc = Add<CameraControl>(cam);
		cc.hpFilter = cam.AddComponent<AudioHighPassFilter>();
		// The eleven slots are filled by position from the sounds array, which has the same
		// length, so the slot order is the order of these names.
		cc.soundEffects = new AudioClip[11];
		string[] sounds = { "collectCoin", "jump", "zipzipJump", "crouch", "crash", "toLeft", "toRight", "bonus", "suprise", "moruk", "fart" };
		for (int i = 0; i < sounds.Length; i++) cc.soundEffects[i] = Clip(sounds[i]);
		// Tornado and coin sounds get their own AudioSources on children, apart from the music
		// source on the camera.
		cc.tornadoSound = Obj("tornadoSound", cam.transform, 0f, 0f, 0f).AddComponent<AudioSource>();
		cc.tornadoSound.clip = Clip("tornado");
		cc.collectCoinSound = Obj("collectCoinSound", cam.transform, 0f, 0f, 0f).AddComponent<AudioSource>();
		cc.healthCloudPSys = Particles("healthCloud", cam.transform);
		cc.water = water;
		cc.mainCharacterPrefab = runners[0];
		cc.girlCharacterPrefab = runners[1];
		cc.foxCharacterPrefab = runners[2];
		cc.zenciCharacterPrefab = runners[3];
		// GameLogic and GroundGenerator live on the camera object, where BuildMenus and BuildTrack
		// look them up.
		Add<GameLogic>(cam).friendBoardPrefab = friendBoard;
		Add<GroundGenerator>(cam);
		return cam;
	}

	// ---- track: ground pieces and barriers ----

	/// <summary>A ground piece 99.5 long, centred on its pivot: a strip per lane, named as BarrierGenerator reads it (tagged land). A missing lane is water after a
	/// landing of 15 at the piece's start, with a bed at y -3 under the water.</summary>
	private static GameObject Ground(string name, string strip, bool left, bool middle, bool right)
	{
		GameObject g = Tagged(Template(name), "landPrefab");
		Add<PlaceControl>(g);
		bool[] lanes = { left, middle, right };
		for (int i = 0; i < 3; i++)
		{
			// Strips sit at x -2, 0 and 2 (2 * (i - 1)), all with the same name and the land tag.
			GameObject s = Tagged(Obj(strip, g.transform, 2f * (i - 1), 0f, 0f), "land");
			// A full lane's box is centred at y -0.5 with height 1, so its top is at y 0, and it
			// is 99.5 long around the pivot, spanning z -49.75 to 49.75; a missing lane's box is
			// centred at z -42.25 and is 15 long, spanning z -49.75 to -34.75, the piece's first
			// 15.
			if (lanes[i]) Box(s, new Vector3(0f, -0.5f, 0f), new Vector3(2f, 1f, 99.5f));
			else Box(s, new Vector3(0f, -0.5f, -42.25f), new Vector3(2f, 1f, 15f));
		}
		// With any lane missing, a 6-wide bed is added on a child at y -3; its box is centred 0.5
		// lower with height 1, so the bed's top lies at y -3.
		if (!left || !middle || !right) Box(Tagged(Obj(strip, g.transform, 0f, -3f, 0f), "land"), new Vector3(0f, -0.5f, 0f), new Vector3(6f, 1f, 99.5f));
		return g;
	}

	/// <summary>A barrier: root tagged barrierPrefab, its collider on a child tagged barrier and named as the runner reads it.</summary>
	private static GameObject Barrier(string name, string part, Vector3 size, string partTag)
	{
		// Tagged on the root while the collider is on the child, so a search from the root for the
		// first collider finds the child's box.
		GameObject b = Tagged(Template(name), "barrierPrefab");
		GameObject p = Tagged(Obj(part, b.transform, 0f, 0f, 0f), partTag);
		// Bottom on the child's pivot: the 3-high korkuluk spans y 0 to 3.
		Box(p, new Vector3(0f, size.y / 2f, 0f), size);
		Add<DynamicSubObjControl>(p);
		return b;
	}

	/// <summary>A moving barrier (cart or barrel): its own collider and rigidbody, despawned once behind.</summary>
	private static GameObject Mover<T>(string name, Vector3 size) where T : MonoBehaviour, new()
	{
		GameObject b = Tagged(Template(name), "barrierPrefab");
		// Unlike Barrier, the collider, the rigidbody and DynamicObjControl sit on the root
		// itself.
		Box(b, new Vector3(0f, size.y / 2f, 0f), size);
		b.AddComponent<Rigidbody>();
		Add<DynamicObjControl>(b);
		Add<T>(b);
		return b;
	}

	private static void BuildTrack(GameObject camera)
	{
		GroundGenerator gg = camera.GetComponent<GroundGenerator>();
		// The five base pieces; only bridgePrefab lacks lanes, keeping just the middle one.
		gg.placesPrefab = new GameObject[]
		{
			Ground("place1Prefab", "place1", true, true, true),
			Ground("bridgePrefab", "bridge", false, true, false),
			Ground("place3Prefab", "place3", true, true, true),
			Ground("place4Prefab", "place4", true, true, true),
			Ground("place5Prefab", "place5", true, true, true),
		};
		// Variant pieces with lanes missing: place1v2 lacks the middle, place1Left the right,
		// place1Right the left; bridgeLeft and bridgeRight keep only one side lane.
		gg.place1v2Prefab = Ground("place1v2Prefab", "place1v2", true, false, true);
		gg.place1LeftPrefab = Ground("place1LeftPrefab", "place1Left", true, true, false);
		gg.place1RightPrefab = Ground("place1RightPrefab", "place1Right", false, true, true);
		gg.place2LeftPrefab = Ground("bridgeLeftPrefab", "bridgeLeft", true, false, false);
		gg.place2RightPrefab = Ground("bridgeRightPrefab", "bridgeRight", false, false, true);

		GameObject rock = Barrier("barrierRockPrefab", "barrierRock", new Vector3(1.6f, 1f, 1f), "barrier");
		GameObject high = Barrier("highBarrierPrefab", "korkuluk", new Vector3(1.6f, 3f, 0.5f), "barrier");
		GameObject sheep = Barrier("sheepPrefab", "sheep_s", new Vector3(1.6f, 2.5f, 1f), "barrier");
		// A second box on the same child, centred at y 2 with height 1, spanning y 1.5 to 2.5.
		Box(sheep.transform.GetChild(0).gameObject, new Vector3(0f, 2f, 0f), new Vector3(1.6f, 1f, 1f));
		GameObject well = Barrier("kuyuPrefab", "kuyu", new Vector3(1.6f, 0.8f, 1.5f), "barrier");
		GameObject capa = Barrier("capaPrefab", "capa", new Vector3(1.6f, 0.5f, 0.5f), "barrier");
		// CapaControl goes on the collider child, not on the root.
		Add<CapaControl>(capa.transform.GetChild(0).gameObject);
		GameObject istif = Barrier("istifPrefab", "istif", new Vector3(1.8f, 2f, 8f), "barrier");
		// coinBox has already been set, because BuildPickups runs before BuildTrack.
		Add<BarrierControl>(istif).creditBox5small = coinBox;
		// The ramp spans z -6 to -4 relative to the root, ending where the 8-long block (z -4 to
		// 4) starts, and is 1 high.
		GameObject ramp = Tagged(Obj("istifRamp", istif.transform, 0f, 0f, -5f), "barrierRamp");
		Box(ramp, new Vector3(0f, 0.5f, 0f), new Vector3(1.8f, 1f, 2f));
		// A rail 0.1 wide at x -1, just outside the block's left face at x -0.9, running along its
		// full 8 length and 2 high.
		GameObject rail = Tagged(Obj("leftPlaceColliderObj", istif.transform, -1f, 0f, 0f), "korkuluk");
		Box(rail, new Vector3(0f, 1f, 0f), new Vector3(0.1f, 2f, 8f));
		GameObject cow = Barrier("cowPrefab", "cow", new Vector3(1.6f, 1.5f, 2f), "barrier");
		Animator cowAnim = cow.AddComponent<Animator>();
		// The cow's Animator is added disabled.
		cowAnim.enabled = false;
		Add<CowController>(cow);
		Add<CowSoundControl>(cow).cowSound = cow.AddComponent<AudioSource>();
		GameObject cart = Mover<CartControl>("cartPrefab", new Vector3(1.8f, 2f, 3f));
		Add<WheelRotation>(Obj("wheel", cart.transform, 0f, 0.3f, 1f));
		// The alert sign sits 2.5 up, above the 2-high cart.
		GameObject alert = Model("alertSign", cart.transform, 0f, 2.5f, 0f);
		alert.AddComponent<Animation>();
		Add<AlertAnimControl>(alert);
		GameObject barrel = Mover<varilControl>("varilPrefab", new Vector3(1.2f, 1.2f, 1.2f));
		GameObject barrel2 = Mover<Varil2Control>("varil2Prefab", new Vector3(1.2f, 1.2f, 1.2f));

		// The generator starts 15 ahead of the world origin.
		GameObject generator = Obj("barrierGenerator", null, 0f, 0f, 15f);
		BarrierGenerator bg = Add<BarrierGenerator>(generator);
		// The lists share templates; the rock appears in all six.
		bg.barrierPrefabsPlace1 = new GameObject[] { rock, high, sheep, well, cart, istif };
		bg.barrierPrefabsPlace2 = new GameObject[] { rock, well, capa };
		bg.barrierPrefabsPlace2v2 = new GameObject[] { rock, capa };
		bg.barrierPrefabsPlace3 = new GameObject[] { rock, cow, istif };
		bg.barrierPrefabsPlace4 = new GameObject[] { rock, barrel, barrel2 };
		bg.barrierPrefabsPlace5 = new GameObject[] { rock, high, sheep, cow, cart, istif };
		bg.creditBox5small = coinBox;
		// Reads powerUps by index; these indexes must follow the order used in BuildPickups.
		bg.zipzip = powerUps[0];
		bg.magnetic = powerUps[1];
		bg.x2 = powerUps[2];
		bg.health = powerUps[3];
		bg.headStart = powerUps[4];
	}

	// ---- coins and power-ups ----

	private static GameObject Coin(string name, Transform parent, float z)
	{
		// With no parent, the coin is a standalone template; with a parent, it is a child placed
		// at z along it.
		GameObject c = Tagged(parent == null ? Template(name) : Obj(name, parent, 0f, 0f, z), "credit");
		// Radius 0.5, raised 0.6 above the pivot.
		Trigger(c, 0.5f).center = new Vector3(0f, 0.6f, 0f);
		Add<creditControl>(c);
		Add<CreditRotateControl>(c);
		return c;
	}

	private static GameObject PowerUp(string tag)
	{
		GameObject p = Tagged(Template(tag + "Prefab"), tag);
		// The pickup trigger has radius 0.6 at y 0.6, the same height as its bonus and bonusBg
		// models.
		Trigger(p, 0.6f).center = new Vector3(0f, 0.6f, 0f);
		BonusControl b = Add<BonusControl>(p);
		b.bonus = Model("bonus", p.transform, 0f, 0.6f, 0f).transform;
		b.bonusBg = Model("bonusBg", p.transform, 0f, 0.6f, 0f).transform;
		return p;
	}

	private static void BuildPickups()
	{
		GameObject coin = Coin("credit", null, 0f);
		GameObject box = Template("creditBox5small");
		Add<CreditDynamicControl>(box);
		// The box's generator is given the standalone coin template, not the five child coins.
		Add<SinCreditGenerator>(box).creditPrefab = coin;
		// Five coins at z -3, -1.5, 0, 1.5 and 3: spaced 1.5 apart over 6 units, centred on the
		// box.
		for (int i = 0; i < 5; i++) Coin("credit", box.transform, i * 1.5f - 3f);

		coinBox = box;
		powerUps = new GameObject[] { PowerUp("zipzip"), PowerUp("magnetic"), PowerUp("x2"), PowerUp("health"), PowerUp("headStart") };
	}

	// ---- run HUD: help hints and power-up bars (outside the menus) ----

	private static void BuildHud()
	{
		GameObject help = new GameObject("helpHints");
		HelpControl hc = Add<HelpControl>(help);
		GameObject[] hints = new GameObject[6];
		string[] names = { "helpLeft", "helpRight", "helpUp", "helpDown", "helpGo", "helpTornado" };
		for (int i = 0; i < hints.Length; i++)
		{
			// All six hints start inactive at the same spot, (0.5, 0.6).
			hints[i] = Inactive(Obj(names[i], help.transform, 0.5f, 0.6f, 1f));
			hints[i].AddComponent<GUITexture>().texture = Blank(names[i]);
			hints[i].AddComponent<Animation>();
			Add<HelpAnimControl>(hints[i]);
		}
		// Assigned by index, so the names array order decides which hint fills which field.
		hc.left = hints[0];
		hc.right = hints[1];
		hc.up = hints[2];
		hc.down = hints[3];
		hc.go = hints[4];
		hc.tornado = hints[5];
	}

	// ---- menus ----

	private static void BuildMenus(GameLogic logic)
	{
		// The background starts inactive with a blank texture.
		logic.guiBg = Inactive(new GameObject("guiBg"));
		logic.guiBg.AddComponent<GUITexture>().texture = Blank("guiBg");
		// Each builder returns its menu's root object, which GameLogic holds in a field.
		logic.splashGuiElements = BuildSplash();
		logic.mainMenuGuiElements = BuildMainMenu();
		logic.meGuiElements = BuildRunnersMenu();
		logic.shopGuiElements = BuildShop();
		logic.friendsGuiElements = BuildFriends();
		logic.suprizeGuiElements = BuildSurprise();
		logic.runGuiElements = BuildRun();
		logic.pauseGuiElements = BuildPause();
		logic.pauseCountDownGuiElements = BuildCountDown();
		logic.useHealthGuiElements = BuildUseHealth();
		logic.gameoverGuiElements = BuildGameOver();
		logic.missionGuiElements = BuildMissionMenu();
	}

	private static GameObject BuildSplash()
	{
		SplashMenu m = Menu<SplashMenu>("splashGuiElements", GameLogic.GAME_STATE_SPLASH_MENU);
		// The splash is the one menu active from the start, with its animation turned off.
		m.isAnimEnabled = false;
		m.gameObject.SetActive(true);
		GameObject bg = Obj("splashBg", m.transform, 0.5f, 0.5f, 0f);
		// A 480 x 800 background centred on the middle of the screen.
		bg.AddComponent<GUITexture>().pixelInset = new Rect(-240f, -400f, 480f, 800f);
		m.bg = bg.transform;
		return m.gameObject;
	}

	private static GameObject BuildMainMenu()
	{
		MainMenu m = Menu<MainMenu>("mainMenuGuiElements", GameLogic.GAME_STATE_MAIN_MENU);
		Transform t = m.transform;
		m.creditText = Text("creditText", t, 0.5f, 0.86f);
		// The play button sits in the middle; three buttons share a bottom row at y 0.1 and four
		// small ones a top row at y 0.94.
		m.playBtn = Button("playBtn", t, 0.5f, 0.25f, 200f, 100f);
		m.meBtn = Button("meBtn", t, 0.2f, 0.1f, 120f, 80f);
		m.ShopBtn = Button("ShopBtn", t, 0.5f, 0.1f, 120f, 80f);
		m.friendsBtn = Button("friendsBtn", t, 0.8f, 0.1f, 120f, 80f);
		m.SettingsBtn = Button("SettingsBtn", t, 0.1f, 0.94f, 70f, 70f);
		m.mailBtn = Button("mailBtn", t, 0.3f, 0.94f, 70f, 70f);
		m.missionBtn = Button("missionBtn", t, 0.7f, 0.94f, 70f, 70f);
		m.jalvizoBtn = Button("jalvizoBtn", t, 0.9f, 0.94f, 70f, 70f);
		return m.gameObject;
	}

	private static GameObject BuildRunnersMenu()
	{
		MeMenu m = Menu<MeMenu>("meGuiElements", GameLogic.GAME_STATE_ME_MENU);
		Transform t = m.transform;
		m.backBtn = Button("backBtn", t, 0.1f, 0.94f, 70f, 70f);
		m.leftBtn = Button("leftBtn", t, 0.1f, 0.55f, 70f, 90f);
		m.rightBtn = Button("rightBtn", t, 0.9f, 0.55f, 70f, 90f);
		m.selectBtn = Button("selectBtn", t, 0.5f, 0.36f, 200f, 70f);
		// The holder is at z 2 and the text sits on it at local (0, 0), so both share one place.
		m.selectBtnTextObj = Obj("selectBtnTextObj", t, 0.5f, 0.36f, 2f);
		m.selectBtnText = Text("selectBtnText", m.selectBtnTextObj.transform, 0f, 0f);
		m.creditText = Text("creditText", t, 0.5f, 0.94f);
		m.ticketText = Text("ticketText", t, 0.5f, 0.3f);
		// The container sits at the menu root's origin, so wrapping the buy items in it leaves
		// their placements unchanged.
		m.buyBtnContainer = Obj("buyBtnContainer", t, 0f, 0f, 0f);
		Transform b = m.buyBtnContainer.transform;
		m.buyBtn = Button("buyBtn", b, 0.508762f, 0.206926f, 200f, 70f);
		m.buyText = Text("buyText", b, 0.4f, 0.2f);
		m.buyPriceText = Text("buyPriceText", b, 0.6f, 0.2f);
		m.orText = Text("orText", b, 0.5f, 0.27f);
		// BuyBtnControl is given the same button and texts as the menu fields, so both refer to
		// the same objects.
		BuyBtnControl bc = Add<BuyBtnControl>(m.buyBtnContainer);
		bc.btn = m.buyBtn;
		bc.btnTitleText = m.buyText.gameObject;
		bc.btnPriceText = m.buyPriceText.gameObject;
		bc.btnIcon = Obj("buyIcon", b, 0.67f, 0.21f, 1f);
		bc.or = m.orText.gameObject;
		m.guiMainCharacterPrefab = guiRunners[0];
		m.guiGirlCharacterPrefab = guiRunners[1];
		m.guiFoxCharacterPrefab = guiRunners[2];
		m.guiZenciCharacterPrefab = guiRunners[3];
		return m.gameObject;
	}

	private static GameObject BuildShop()
	{
		ShopMenu m = Menu<ShopMenu>("shopGuiElements", GameLogic.GAME_STATE_SHOP_MENU);
		m.backBtn = Button("backBtn", m.transform, 0.1f, 0.94f, 70f, 70f);
		m.creditText = Text("creditText", m.transform, 0.5f, 0.94f);
		return m.gameObject;
	}

	private static GameObject BuildFriends()
	{
		FriendsMenu m = Menu<FriendsMenu>("friendsGuiElements", GameLogic.GAME_STATE_FRIENDS_MENU);
		m.backBtn = Button("backBtn", m.transform, 0.1f, 0.94f, 70f, 70f);
		return m.gameObject;
	}

	private static GameObject BuildSurprise()
	{
		SuprizeMenu m = Menu<SuprizeMenu>("suprizeGuiElements", GameLogic.GAME_STATE_SUPRIZE_MENU);
		Transform t = m.transform;
		// Here the back button is at the bottom centre and is 160 wide, unlike the top-left 70 x
		// 70 back buttons of the runners, shop and friends menus.
		m.backBtn = Button("backBtn", t, 0.5f, 0.12f, 160f, 70f);
		m.supriseText = Text("supriseText", t, 0.5f, 0.85f);
		m.foryouText = Text("foryouText", t, 0.5f, 0.8f);
		m.earnedText = Text("earnedText", t, 0.5f, 0.3f);
		m.bonusBg = Obj("bonusBg", t, 0.5f, 0.55f, 2f);
		// The three reward icons overlap at the same spot.
		m.credit = Model("creditIcon", t, 0.5f, 0.55f, 1f);
		m.health = Model("healthIcon", t, 0.5f, 0.55f, 1f);
		m.headStart = Model("headStartIcon", t, 0.5f, 0.55f, 1f);
		return m.gameObject;
	}

	private static GameObject BuildRun()
	{
		RunMenu m = Menu<RunMenu>("runGuiElements", GameLogic.GAME_STATE_RUN);
		Transform t = m.transform;
		m.pauseBtn = Button("pauseBtn", t, 0.92f, 0.95f, 60f, 60f);
		m.headStartContainer = Obj("headStartContainer", t, 0f, 0f, 0f);
		// The head start button sits inside its container, with its count text placed just below
		// it at y 0.15.
		m.headStartBtn = Button("headStartBtn", m.headStartContainer.transform, 0.85f, 0.2f, 90f, 90f);
		Add<headStartBtnControl>(m.headStartContainer).headstart = GuiText("headStartCount", m.headStartContainer.transform, 0.85f, 0.15f);
		m.creditText = Text("creditText", t, 0.2f, 0.95f);
		m.distanceText = Text("distanceText", t, 0.5f, 0.95f);
		m.healthText = Text("healthText", t, 0.08f, 0.85f);
		m.stormText = Text("stormText", t, 0.08f, 0.8f);
		m.eaglePrefab = eagle;

		GameObject bars = Obj("powerUpBars", t, 0.3f, 0.6f, 0f);
		ProcessControl pc = Add<ProcessControl>(bars);
		Transform[] procs = new Transform[5];
		GameObject[] groups = new GameObject[5];
		// This order differs from powerUps; the ProcessControl fields below follow this array's
		// indexes.
		string[] names = { "zipzip", "x2", "magnetic", "headStart", "storm" };
		for (int i = 0; i < 5; i++)
		{
			// Each bar group starts inactive and holds a Proc child with its own blank texture,
			// offset 0.1 along x.
			groups[i] = Inactive(Obj(names[i] + "Bar", bars.transform, 0f, 0f, 0f));
			procs[i] = Obj(names[i] + "Proc", groups[i].transform, 0.1f, 0f, 0f).transform;
			procs[i].gameObject.AddComponent<GUITexture>().texture = Blank(names[i] + "Proc");
		}
		pc.zipzip = groups[0];
		pc.x2 = groups[1];
		pc.magnetic = groups[2];
		pc.headStart = groups[3];
		pc.storm = groups[4];
		pc.zipzipProc = procs[0];
		pc.x2Proc = procs[1];
		pc.magneticProc = procs[2];
		pc.headStartProc = procs[3];
		pc.stormProc = procs[4];
		return m.gameObject;
	}

	private static GameObject BuildPause()
	{
		PauseMenu m = Menu<PauseMenu>("pauseGuiElements", GameLogic.GAME_STATE_PAUSE_MENU);
		Transform t = m.transform;
		// The resume button is in the middle; the main and settings buttons share a row at y 0.15.
		m.resumeBtn = Button("resumeBtn", t, 0.5f, 0.3f, 200f, 80f);
		m.mainBtn = Button("mainBtn", t, 0.25f, 0.15f, 140f, 80f);
		m.SettingsBtn = Button("SettingsBtn", t, 0.75f, 0.15f, 140f, 80f);
		m.pausedText = Text("pausedText", t, 0.5f, 0.85f);
		m.scoreTitleText = Text("scoreTitleText", t, 0.5f, 0.7f);
		m.scoreText = Text("scoreText", t, 0.5f, 0.65f);
		return m.gameObject;
	}

	private static GameObject BuildCountDown()
	{
		pauseCountDownMenu m = Menu<pauseCountDownMenu>("pauseCountDownGuiElements", GameLogic.GAME_STATE_PAUSE_COUNTDOWN_MENU);
		m.getReadyText = Text("getReadyText", m.transform, 0.5f, 0.6f);
		m.countDownText = Text("countDownText", m.transform, 0.5f, 0.52f);
		return m.gameObject;
	}

	private static GameObject BuildUseHealth()
	{
		UseHealthMenu m = Menu<UseHealthMenu>("useHealthGuiElements", GameLogic.GAME_STATE_USEHEALTH_MENU);
		m.useBtn = Button("useBtn", m.transform, 0.5f, 0.4f, 200f, 100f);
		m.healthText = Text("healthText", m.transform, 0.5f, 0.55f);
		m.proc = Model("healthProc", m.transform, 0.5f, 0.4f, 1f);
		return m.gameObject;
	}

	private static GameObject BuildGameOver()
	{
		GameOverMenu m = Menu<GameOverMenu>("gameoverGuiElements", GameLogic.GAME_STATE_GAMEOVER_MENU);
		Transform t = m.transform;
		// The main and play buttons share the bottom row at y 0.08, left and right.
		m.mainBtn = Button("mainBtn", t, 0.25f, 0.08f, 140f, 80f);
		m.playBtn = Button("playBtn", t, 0.75f, 0.08f, 140f, 80f);
		m.shareBtn = Button("shareBtn", t, 0.8f, 0.7f, 100f, 60f);
		// Titles sit at x 0.3 with their values at x 0.7, one row every 0.05 from y 0.9 down to
		// 0.75.
		m.scoreTitleText = Text("scoreTitleText", t, 0.3f, 0.9f);
		m.scoreText = Text("scoreText", t, 0.7f, 0.9f);
		m.multiTitleText = Text("multiTitleText", t, 0.3f, 0.85f);
		m.multiText = Text("multiText", t, 0.7f, 0.85f);
		m.totalScoreTitleText = Text("totalScoreTitleText", t, 0.3f, 0.8f);
		m.totalScoreText = Text("totalScoreText", t, 0.7f, 0.8f);
		m.bestTitleText = Text("bestTitleText", t, 0.3f, 0.75f);
		m.bestText = Text("bestText", t, 0.7f, 0.75f);
		m.earnedText = Text("earnedText", t, 0.7f, 0.7f);
		m.guiMainCharacter = guiRunners[0];
		m.guiGirlCharacter = guiRunners[1];
		m.guiFoxCharacter = guiRunners[2];
		m.guiZenciCharacter = guiRunners[3];
		return m.gameObject;
	}

	private static GameObject BuildMissionMenu()
	{
		MissionMenu m = Menu<MissionMenu>("missionGuiElements", GameLogic.GAME_STATE_MISSION_MENU);
		Transform t = m.transform;
		// The back button again sits at the bottom centre, 160 x 70.
		m.backBtn = Button("backBtn", t, 0.5f, 0.12f, 160f, 70f);
		m.title1 = Text("title1", t, 0.5f, 0.85f);
		m.title2 = Text("title2", t, 0.5f, 0.8f);
		m.title3 = Text("title3", t, 0.5f, 0.6f);
		m.valueText = Text("valueText", t, 0.5f, 0.52f);
		m.title4 = Text("title4", t, 0.5f, 0.45f);
		// The bonus background is at z 2, level with the value text at y 0.52.
		m.bonusBg = Obj("bonusBg", t, 0.5f, 0.52f, 2f);
		return m.gameObject;
	}
}
