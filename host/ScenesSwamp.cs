// New_Swamp, the level scene, built the way its scene file holds it: the Player with the Main Camera (MouseLook,
// 8 guns, the drag), the Hud, the SpawnManager with its enemy prefabs, the LevelSwitchHandler, the powers (laser
// missile, air strike), the pooled effects, the game tutorial, the win/fail screen with the top bar, level map
// and rate-us, the store and shop, the "bound" triggers and misc. The ship is at the origin at eye height EYE;
// the enemies come at that height from in front of it. The screens lie far below, out of the guns' raycast.
using UnityEngine;

public static partial class Scenes
{
	// The camera's height; spawn points, waypoints and bounds are placed around it.
	const float EYE = 5f;

	// The screens' height: the guns' ray (500 units, pitch -20 to 60 degrees) never reaches it.
	const float SCREENS_Y = -1000f;

	static void swamp()
	{
		GameObject playerGo = Build.at(Build.obj("Player", null, "Player"), 0f, EYE, 0f);
		PlayerScript player = playerGo.AddComponent<PlayerScript>();
		MouseLook look = mainCamera(playerGo);
		player.controlScript = look;

		HudScript hud = swampHud(player, look);
		player.hud = hud;
		player.spawnManager = spawnManager();

		LevelSwitchHandler switcher = Build.add<LevelSwitchHandler>("LevelSwitchHandler");
		switcher.player = player;
		switcher.hud = hud;
		switcher.levelStartingPositions = new Transform[] { Build.at(Build.obj("StartPosition", switcher.gameObject), 0f, EYE, 0f).transform };
		switcher.levelSpawnManagers = new EnemySpawnManager[] { player.spawnManager };
		look.LevelSwitcher = switcher;

		hud.mine = laserMissile(playerGo);
		hud.airstrike = airStrike();
		poolHandler();
		hud.TutorialPanel = gameTutorial(player, hud).gameObject;

		// Level end: the win/fail screen holds the top bar, the level map and rate-us; the store and shop
		// open over it.
		LevelCompleteFailScript end = levelEnd(player, hud);
		hud.levelFailComplete = end;
		TopBarScript bar = topBar(end.gameObject);
		hud.bar = bar;
		GameObject screens = Build.at(Build.obj("Screens"), 0f, 3 * SCREENS_Y, 0f);
		shop(screens, bar);
		hud.store = store(screens, bar);
		LevelSelection map = levelMap(end.gameObject, bar, hud.store);
		map.LevelScript = end;
		end.LevelSelectionPanel = map.gameObject;
		// Here the map is left only through its level button (the store); the bar's back button closes
		// that store and stays on the map.
		bar.levelSelection = null;
		end.rateUs = rateUs(end.gameObject);

		bounds();
		checkPoint(look);
		// LaserMissile flies at misc when no enemy is out.
		Build.at(Build.obj("Misc", null, "misc"), 0f, 30f, 90f);
	}

	// The Main Camera on the ship: MouseLook with the drag, 8 guns (Barrels/Left|Right/Front,Side1,Side2
	// renderers, as updateGun indexes them, and the muzzles), ray cast points, fire points, blood splat and
	// gun sounds.
	static MouseLook mainCamera(GameObject player)
	{
		GameObject cam = Build.obj("Main Camera", player, "MainCamera");
		cam.AddComponent<Camera>();
		MouseLook look = cam.AddComponent<MouseLook>();
		look.drag = cam.AddComponent<DragRecognizer>();
		look.Player = player;
		look.bulletCastPoint = Build.obj("BulletCastPoint", cam).transform;
		look.bulletCastPointLeft = Build.at(Build.obj("BulletCastPointLeft", cam), -0.5f, 0f, 0f).transform;
		look.bulletCastPointRight = Build.at(Build.obj("BulletCastPointRight", cam), 0.5f, 0f, 0f).transform;
		look.bulletCastPointUp = Build.at(Build.obj("BulletCastPointUp", cam), 0f, 0.5f, 0f).transform;
		look.bulletCastPointDown = Build.at(Build.obj("BulletCastPointDown", cam), 0f, -0.5f, 0f).transform;
		look.firePoints = new Transform[] {
			Build.at(Build.obj("FirePointLeft", cam), -1f, -0.5f, 2f).transform,
			Build.at(Build.obj("FirePointRight", cam), 1f, -0.5f, 2f).transform
		};
		look.BloodSplat = Build.hidden(Build.obj("BloodSplat"));

		look.Guns = Build.obj("Guns", cam);
		look.Gun = look.Guns.AddComponent<Canon>();
		for (int i = 1; i <= 8; i++)
		{
			GameObject gun = Build.obj("Gun" + i, look.Guns);
			GameObject barrels = Build.obj("Barrels", gun);
			set(look, "Gun" + i, gun);
			set(look, "Gun" + i + "Left", barrel("Left", barrels));
			set(look, "Gun" + i + "Right", barrel("Right", barrels));
			set(look, "Gun" + i + "MuzzleLeft", Build.hidden(Build.at(Build.obj("MuzzleLeft", gun), -1f, -0.5f, 2f)));
			set(look, "Gun" + i + "MuzzleRight", Build.hidden(Build.at(Build.obj("MuzzleRight", gun), 1f, -0.5f, 2f)));
		}
		look.gunSounds = new AudioSource[8];
		for (int i = 0; i < 8; i++)
			look.gunSounds[i] = Build.add<AudioSource>("GunSound" + (i + 1), cam);

		GameObject bullet = Build.obj("Bullet");
		look.bulletPrefab = bullet.AddComponent<Bullet>();
		look.bulletPrefab.explosionPrefab = fireEffectPrefab("BulletExplosion");
		Engine.MakePrefab(bullet);
		// Shell sound, progress textures, barrel textures, unused muzzles: blank art.
		Build.fill(look);
		return look;
	}

	// One barrel: its Animator (parameter State) and three blank renderers.
	static Animator barrel(string name, GameObject parent)
	{
		GameObject go = Build.obj(name, parent);
		foreach (string part in new[] { "Front", "Side1", "Side2" })
			Build.add<MeshRenderer>(part, go);
		return go.AddComponent<Animator>();
	}

	static void set(object script, string field, object value)
	{
		script.GetType().GetField(field).SetValue(script, value);
	}

	// The Hud (tag Hud): cash, gems, level and enemy labels, health and power bars, the power buttons
	// (ShieldButton, AirStrikeButton, MissileButton), HealthRefillButton, PowerRefillButton, PauseButton with
	// the pause panel (ResumeButton, QuitButton), FireButton, the magazine icons and the reload label.
	static HudScript swampHud(PlayerScript player, MouseLook look)
	{
		GameObject go = Build.at(Build.obj("Hud", null, "Hud"), 0f, SCREENS_Y, 0f);
		HudScript hud = go.AddComponent<HudScript>();
		hud.player = player;
		GameObject hudCam = Build.obj("HudCamera", go);
		hudCam.AddComponent<Camera>();
		hud.hudCamera = hudCam.AddComponent<tk2dCamera>();

		GameObject items = hud.hudItems = Build.obj("HudItems", go);
		hud.txtCash = Build.text("HudCash", items);
		hud.txtCoin = Build.text("HudGems", items);
		hud.txtLvl = Build.text("HudLevel", items);
		hud.txtEnemyCount = Build.text("HudEnemies", items);
		hud.HealthBar = Build.obj("HealthBar", items);
		hud.PowerBar = Build.obj("PowerBar", items);
		Build.button("PauseButton", items, go, "onBackPause");
		Build.button("ShieldButton", items, go, "OnInvulPressed");
		Build.button("AirStrikeButton", items, go, "OnAirStrikePressed");
		Build.button("MissileButton", items, go, "OnLaserMissilePressed");
		Build.button("HealthRefillButton", items, go, "OnHealthBtnPressed");
		Build.button("PowerRefillButton", items, go, "OnPowerUpBtnPressed");
		tk2dUIItem fire = Build.button("FireButton", items, look.gameObject);
		fire.SendMessageOnDownMethodName = "onDown";
		fire.SendMessageOnUpMethodName = "onUp";
		look.FireButton = fire.gameObject.AddComponent<tk2dSprite>();
		look.bullets = new GameObject[5];
		for (int i = 0; i < 5; i++)
			look.bullets[i] = Build.obj("BulletIcon" + (i + 1), items);
		look.reloadText = Build.hidden(Build.text("ReloadText", items, "Reloading").gameObject);

		hud.aim = Build.obj("Aim", go);
		hud.crossHair = Build.obj("CrossHair", go);
		player.hitSprite = Build.hidden(Build.obj("HitSprite", go));
		hud.sharkBite = Build.hidden(Build.obj("SharkBite", go));
		hud.distaceShot = Build.hidden(Build.obj("DistanceShot", go));
		hud.headShot = Build.hidden(Build.obj("HeadShot", go));
		hud.gunReloadDialog = Build.hidden(Build.obj("GunReloadDialog", go));
		hud.pausePanel = Build.hidden(Build.obj("PausePanel", go));
		Build.text("PausedText", hud.pausePanel, "Paused: resume or quit to the menu?");
		Build.button("ResumeButton", hud.pausePanel, go, "onPauseNo");
		Build.button("QuitButton", hud.pausePanel, go, "onPauseYes");
		// Button sounds: blank.
		Build.fill(hud);
		return hud;
	}

	// The SpawnManager (tag SpawnManager) with its spawn points, enemy prefabs, the boss waypoints and the
	// levels: how many of each enemy and their health, level 1 first (the tutorial spawns level 1 itself
	// the first time).
	static EnemySpawnManager spawnManager()
	{
		GameObject go = Build.obj("SpawnManager", null, "SpawnManager");
		EnemySpawnManager m = go.AddComponent<EnemySpawnManager>();
		// In front of the ship at eye height: ahead, 25 degrees left and right (a drag of 6 turns the
		// camera 25 degrees) and farther ahead.
		m.spawnPoints = new Transform[] {
			spawnPoint(go, "SpawnAhead", 0f, 70f),
			spawnPoint(go, "SpawnLeft", -25f, 70f),
			spawnPoint(go, "SpawnRight", 25f, 70f),
			spawnPoint(go, "SpawnFarAhead", 0f, 85f)
		};
		m.blackSharkPrefab = shark<BlackSharkScript>("BlackShark", SnakeAnimator.AttackType.Attack1, 8f, 5f);
		m.greenSharkPrefab = shark<GreenSharkScript>("GreenShark", SnakeAnimator.AttackType.Attack2, 10f, 6f);
		m.graySharkPrefab = shark<GraySharkScript>("GrayShark", SnakeAnimator.AttackType.Attack3, 7f, 8f);
		m.orangeSharkPrefab = shark<OrangeSharkScript>("OrangeShark", SnakeAnimator.AttackType.Attack1, 12f, 5f);
		m.bossPrefab = boss();
		m.soldierPrefab = soldier();
		m.commandoPrefab = commando();
		m.copterPrefab = groundEnemy<EnemyCopterScript>("Copter", 6f);

		// The boss comes in slowly along the middle, in the crosshair of a camera that looks ahead, and
		// stops out of biting range (SharkMovementScript's hitDistance).
		m.bossWayPoints = Build.obj("BossWayPoints", go);
		Build.at(Build.obj("WayPoint1", m.bossWayPoints), 0f, EYE, 80f);
		Build.at(Build.obj("WayPoint2", m.bossWayPoints), 0f, EYE, 65f);

		m.blackSharks = new int[] { 3, 2, 3, 3, 2, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8 };
		m.greenSharks = new int[] { 0, 1, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5 };
		m.graySharks = new int[] { 0, 0, 1, 1, 0, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4 };
		m.orangeSharks = new int[] { 0, 0, 0, 1, 0, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4 };
		m.soldiers = new int[] { 0, 0, 0, 1, 0, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1 };
		m.commandos = new int[] { 0, 0, 0, 0, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0, 1 };
		m.copters = new int[] { 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 1, 0, 0, 1, 1 };
		m.killShots = new int[] { 0, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0, 1 };
		m.bosses = new int[] { 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
		m.sharkHealth = new float[] { 30, 30, 36, 42, 48, 54, 60, 66, 72, 78, 84, 90, 96, 102, 108 };
		m.bossHealth = new float[] { 120, 120, 120, 120, 120, 150, 150, 150, 150, 180, 180, 180, 180, 180, 200 };
		// One air strike (105 at its first level) kills a soldier, commando or copter.
		m.enemyHealth = new float[] { 100 };
		m.enemyStopDistance = 25f;
		// One laser missile (105 at its first level) kills a tutorial shark.
		m.tutorialHealth = 100f;
		m.firstSpawnDelay = 2f;
		m.spawnInterval = 3f;
		return m;
	}

	static Transform spawnPoint(GameObject parent, string name, float yaw, float distance)
	{
		GameObject p = Build.obj(name, parent);
		p.transform.position = new Vector3(distance * Mathf.Sin(yaw * Mathf.Deg2Rad), EYE, distance * Mathf.Cos(yaw * Mathf.Deg2Rad));
		return p.transform;
	}

	// A shark prefab flying with DragonMovement (Straight: the other patterns have no coroutine).
	static T shark<T>(string name, SnakeAnimator.AttackType attack, float speed, float damage) where T : BaseSharkScript
	{
		GameObject go = Build.obj(name);
		T s = sharkParts<T>(go, attack, new Vector3(3f, 3f, 6f));
		DragonMovement m = go.AddComponent<DragonMovement>();
		m.baseShark = s;
		m.Movement = DragonMovement.MovementType.Straight;
		m.movementSpeed = speed;
		m.hitDamage = damage;
		m.jumpDistance = 20f;
		m.dragonStopDistance = 5f;
		m.attackTime = 3f;
		m.attackDelay = 2f;
		m.DragonFire = Build.hidden(Build.obj("DragonFire", s.spitPoint));
		s.movement = m;
		Engine.MakePrefab(go);
		return s;
	}

	// What every shark and the boss have: the body collider (the guns' target), the script, SnakeAnimator with
	// its clips, the health bar, the head with its collider and kill-shot target, fire effect, spit point,
	// models, death particles and sounds (on the root, where the win screen stops them).
	static T sharkParts<T>(GameObject go, SnakeAnimator.AttackType attack, Vector3 size) where T : BaseSharkScript
	{
		// The body trails the head (the pivot), so a shark whose head has reached the ship does not
		// hold the camera inside its box.
		BoxCollider body = go.AddComponent<BoxCollider>();
		body.size = size;
		body.center = new Vector3(0f, 0f, -(size.z / 2f + 0.5f));
		T s = go.AddComponent<T>();
		s.bodyCollider = body;
		s.anim = go.AddComponent<SnakeAnimator>();
		s.anim.attackType = attack;
		s.anim.anim = go.AddComponent<Animation>();
		foreach (string clip in new[] { "Swim", "Death", "KillShotAttack", attack.ToString() })
			s.anim.anim.AddClip(new AnimationClip(), clip);
		s.healthScript = go.AddComponent<HealthScript>();
		s.healthScript.positionOffset = new Vector2(-14f, -40f);
		s.healthScript.bgTexture = new Texture2D(28, 8) { name = "HealthBg" };
		s.healthScript.barTexture = new Texture2D(28, 4) { name = "HealthBar" };
		// Shown from the first hit.
		s.healthScript.enabled = false;
		// Longer than the tweens a death leaves running (the 3 s fall, the 4 s climb), so a body back
		// from the pool is not moved by its last life's tween.
		s.recycleDelay = 4.5f;

		GameObject head = Build.at(Build.obj("Head", go), 0f, 0.5f, 0f);
		s.headCollider = Build.box(head, 1.5f);
		s.headCollider.enabled = false;
		// The kill-shot target: a label, so a look shows when it is up.
		s.targetSprite = Build.hidden(Build.text("KillShotTarget", head, "(+)").gameObject);
		s.spitPoint = Build.obj("SpitPoint", head);
		s.FireEffect = Build.hidden(Build.obj("FireEffect", go));
		s.FinsModel = Build.obj("FinsModel", go);
		s.NoFinsModel = Build.hidden(Build.obj("NoFinsModel", go));
		s.particles = Build.hidden(Build.obj("DeathParticles", go)).AddComponent<ParticleEmitter>();
		s.deathSound = go.AddComponent<AudioSource>();
		s.flyBySound = go.AddComponent<AudioSource>();
		s.biteSound = go.AddComponent<AudioSource>();
		s.swimSound = go.AddComponent<AudioSource>();
		s.spitSound = go.AddComponent<AudioSource>();
		s.roarSound = new AudioSource[] { go.AddComponent<AudioSource>() };
		return s;
	}

	// The boss: BossAiScript takes it through the waypoints, then its SharkMovementScript's Boss pattern.
	static BossSharkScript boss()
	{
		GameObject go = Build.obj("BossShark");
		BossSharkScript b = sharkParts<BossSharkScript>(go, SnakeAnimator.AttackType.Attack1, new Vector3(6f, 6f, 12f));
		b.isBoss = true;
		b.aiScript = go.AddComponent<BossAiScript>();
		b.aiScript.boss = b;
		b.aiScript.speed = 3f;
		SharkMovementScript m = go.AddComponent<SharkMovementScript>();
		m.baseShark = b;
		m.bossScript = b;
		m.Movement = SharkMovementScript.MovementType.Boss;
		m.movementSpeed = 6f;
		m.hitDamage = 10f;
		// The pattern rises to y 50 (45 over the ship) before its first bite, so it bites from that far.
		m.hitDistance = 50f;
		m.returnDistnace = 40f;
		m.attackDelay = 1f;
		m.killshotDelay = 2f;
		m.head = b.headCollider.gameObject;
		m.upperJaw = Build.add<OpenMouthUpperJaw>("UpperJaw", m.head);
		m.lowerJaw = Build.add<OpenMouthLowerJaw>("LowerJaw", m.head);
		m.crocModel = b.FinsModel;
		b.aiScript.movementScript = m;
		Engine.MakePrefab(go);
		return b;
	}

	// A soldier, commando or copter: it walks (flies) toward the ship to enemyStopDistance and fires at it.
	static T groundEnemy<T>(string name, float speed) where T : EnemyScript
	{
		GameObject go = Build.obj(name);
		Build.box(go, 3f);
		T e = go.AddComponent<T>();
		e.rotationSpeed = 90f;
		e.moveSpeed = speed;
		// Longer than the 3 s fall of a death.
		e.recycleDelay = 3.5f;
		e.movementScript = go.AddComponent<GenericMovementScript>();
		e.movementScript.enemy = e;
		e.movementScript.stopDistance = 25f;
		e.cannonScript = go.AddComponent<GenericCannonScript>();
		e.cannonScript.enemy = e;
		e.cannonScript.firePeriod = 2f;
		e.cannonScript.fireDistance = 40f;
		e.cannonScript.damage = 2f;
		e.healthScript = go.AddComponent<HealthScript>();
		e.healthScript.positionOffset = new Vector2(-14f, -40f);
		e.healthScript.bgTexture = new Texture2D(28, 8) { name = "HealthBg" };
		e.healthScript.barTexture = new Texture2D(28, 4) { name = "HealthBar" };
		e.healthScript.enabled = false;
		e.particles = Build.add<ParticleEmitter>("Explosion", go);
		e.deathSound = go.AddComponent<AudioSource>();
		e.flyBySound = go.AddComponent<AudioSource>();
		Engine.MakePrefab(go);
		return e;
	}

	static EnemySoldierScript soldier()
	{
		EnemySoldierScript s = groundEnemy<EnemySoldierScript>("Soldier", 4f);
		s.anim = s.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { "soldierRun", "soldierFiring", "soldierDieFront" })
			s.anim.AddClip(new AnimationClip(), clip);
		s.gunObject = Build.obj("Gun", s.gameObject);
		s.HeadArea = Build.at(Build.obj("HeadArea", s.gameObject), 0f, 1.5f, 0f);
		s.fireSound = s.gameObject.AddComponent<AudioSource>();
		s.stepsSound = s.gameObject.AddComponent<AudioSource>();
		return s;
	}

	static EnemyCommandoScript commando()
	{
		EnemyCommandoScript c = groundEnemy<EnemyCommandoScript>("Commando", 5f);
		c.animator = c.gameObject.AddComponent<Animator>();
		c.gunObject = Build.obj("Gun", c.gameObject);
		return c;
	}

	// The laser missile: PowerLaserMissile fires pooled missiles from under the ship; the blast collider
	// "P_Explosion" is switched on when one explodes.
	static PowerLaserMissile laserMissile(GameObject player)
	{
		PowerLaserMissile launcher = Build.add<PowerLaserMissile>("LaserMissile");
		launcher.missileTransform = Build.at(Build.obj("MissilePoint", player), 0f, -1f, 2f).transform;
		GameObject go = Build.obj("Missile");
		LaserMissile m = go.AddComponent<LaserMissile>();
		go.AddComponent<AudioSource>();
		m.meshRenderer = go.AddComponent<MeshRenderer>();
		m.rotationSpeed = 10f;
		m.movementSpeed = 40f;
		m.blastTime = 1f;
		m.collider = Build.box(Build.obj("P_Explosion", go), 12f, true);
		m.collider.enabled = false;
		m.blast = Build.add<ParticleSystem>("Blast", go);
		m.Thrust = Build.add<ParticleSystem>("Thrust", go);
		launcher.misslesPrefab = m;
		Engine.MakePrefab(go);
		return launcher;
	}

	static AirStrikeScript airStrike()
	{
		AirStrikeScript a = Build.add<AirStrikeScript>("AirStrike");
		GameObject blast = Build.obj("AirBlast");
		a.blastPrefab = Build.box(blast, 12f, true);
		Engine.MakePrefab(blast);
		return a;
	}

	// PoolHandler (kept for the whole run) and its pooled blood, gun fire and spit.
	static void poolHandler()
	{
		PoolHandler p = Build.add<PoolHandler>("PoolHandler");
		p.bloodEffectPrefab = particlePrefab("BloodEffect");
		p.fireEffectPrefab = fireEffectPrefab("FireEffect");
		p.spitPrefab = particlePrefab("Spit");
	}

	static ParticleSystem particlePrefab(string name)
	{
		GameObject go = Build.obj(name);
		ParticleSystem p = go.AddComponent<ParticleSystem>();
		Engine.MakePrefab(go);
		return p;
	}

	// A fire burst with a material for each id: 0 for bullets, 1 to 8 for the guns.
	static FireEffectParticleScript fireEffectPrefab(string name)
	{
		GameObject go = Build.obj(name);
		FireEffectParticleScript f = go.AddComponent<FireEffectParticleScript>();
		f.particles = go.AddComponent<ParticleSystem>();
		go.AddComponent<Renderer>();
		f.materials = new Material[9];
		for (int i = 0; i < 9; i++)
			f.materials[i] = new Material { name = "Fire" + i };
		Engine.MakePrefab(go);
		return f;
	}

	// The game tutorial of level 1: its dialogs (hidden until their step) and the HUD buttons it locks.
	// Buttons: GameWelcomeButton, MoveContinueButton, RogerThatButton, KillShotContinueButton,
	// TutorialCompleteButton, Tutorial2ContinueButton; the missile step goes on with MissileButton.
	static TutorialScript gameTutorial(PlayerScript player, HudScript hud)
	{
		GameObject go = Build.at(Build.obj("Tutorial"), 0f, SCREENS_Y, 0f);
		TutorialScript t = go.AddComponent<TutorialScript>();
		t.player = player;
		t.hud = hud;
		t.bg = Build.obj("TutorialBg", go);
		t.welcomeDialog = tutorialDialog(go, "WelcomeDialog", "Welcome, captain! Sharks rule this swamp: let's learn to hunt them.", "GameWelcomeButton", "OnWelcomeContinuePressed");
		t.moveDialog = tutorialDialog(go, "MoveDialog", "Drag to turn the guns: they fire at any shark in the crosshair.", "MoveContinueButton", "OnTouchContinuePressed");
		t.instructionDialogue = tutorialDialog(go, "InstructionDialog", "Well done! Watch the health bars: here comes the next one.", "RogerThatButton", "OnRojerThat");
		t.instructionArrow = Build.hidden(Build.obj("InstructionArrow", go));
		t.missileDialog = tutorialDialog(go, "MissileDialog", "Bullets can't stop this one: tap the laser missile.", null, null);
		t.missileArrow = Build.hidden(Build.obj("MissileArrow", go));
		t.killMoreDialog = tutorialDialog(go, "KillShotDialog", "Kill shot! When a shark leaps at you, time slows: shoot it before it bites.", "KillShotContinueButton", "OnKillShotContinuePressed");
		t.tutorialCompleteDialog = tutorialDialog(go, "TutorialCompleteDialog", "Tutorial complete: you are ready for the swamp!", "TutorialCompleteButton", "onTutorialContinuePressed");
		t.tutorial2Dialog = tutorialDialog(go, "Tutorial2Dialog", "Shield, air strike and missile cost power; refill health and power for a gem.", "Tutorial2ContinueButton", "onTutorial2DialogPressed");
		Transform items = hud.hudItems.transform;
		t.btnInVul = items.Find("ShieldButton").gameObject;
		t.btnAirstrike = items.Find("AirStrikeButton").gameObject;
		t.btnMines = items.Find("MissileButton").gameObject;
		t.btnHealthUp = items.Find("HealthRefillButton").gameObject;
		t.btnPowerUp = items.Find("PowerRefillButton").gameObject;
		return t;
	}

	static GameObject tutorialDialog(GameObject parent, string name, string message, string button, string method)
	{
		GameObject d = dialog(name, parent, button, method);
		Build.text(name + "Text", d, message);
		return d;
	}

	// The win/fail screen (LevelCompleteFailScript), hidden: WinText or FailText, the level's stats and
	// rewards, RetryButton (fail), NextLevelButton (win), HomeButton and LevelMapButton. The caller adds the
	// top bar, level map and rate-us.
	static LevelCompleteFailScript levelEnd(PlayerScript player, HudScript hud)
	{
		GameObject go = Build.hidden(Build.at(Build.obj("LevelWinFail"), 0f, 2 * SCREENS_Y, 0f));
		LevelCompleteFailScript s = go.AddComponent<LevelCompleteFailScript>();
		s.hud = hud;
		s.player = player;
		s.CameraLevelWinFail = Build.obj("WinFailCamera", go).AddComponent<tk2dCamera>();
		GameObject root = s.OtherRoot = Build.obj("OtherRoot", go);
		s.VictoryText = Build.obj("VictoryText", root);
		s.WinText = Build.text("WinText", s.VictoryText, "Level complete!").gameObject;
		s.FailText = Build.hidden(Build.text("FailText", s.VictoryText, "Level failed").gameObject);
		s.WinAnimation = Build.add<tk2dSpriteAnimator>("WinAnimation", root);
		s.medalParent = Build.obj("Medals", root);

		GameObject stats = s.StatsPanel = Build.obj("StatsPanel", root);
		s.MissionCount = Build.obj("MissionCount", stats);
		s.txtLevel = Build.text("StatLevel", s.MissionCount);
		s.HeadshotCount = Build.obj("HeadshotCount", stats);
		s.txtHeadshots = Build.text("StatHeadshots", s.HeadshotCount);
		s.ScoreCount = Build.obj("ScoreCount", stats);
		s.txtScore = Build.text("StatScore", s.ScoreCount);

		GameObject rewards = s.RewardsPanel = Build.obj("RewardsPanel", root);
		s.CashImage = Build.obj("CashImage", rewards);
		s.CashValueText = Build.obj("CashValue", rewards);
		s.CashText = Build.text("RewardCash", s.CashValueText);
		s.CoinImage = Build.obj("GemsImage", rewards);
		s.CoinValueText = Build.obj("GemsValue", rewards);
		s.CoinsText = Build.text("RewardGems", s.CoinValueText);
		s.PlayerHealthText = Build.text("RewardHealth", rewards);

		s.btnRetry = Build.hidden(Build.button("RetryButton", root, go, "OnRetry").gameObject);
		s.btnContinue = Build.button("NextLevelButton", root, go, "OnNext").gameObject;
		Build.button("HomeButton", root, go, "OnHome");
		Build.button("LevelMapButton", root, go, "onLevelSelection");
		s.DestroySections = new GameObject[0];
		s.DestroyText = new GameObject[0];
		// Win and fail sounds: blank.
		Build.fill(s);
		return s;
	}

	// The small parts of the scene: the arrow-key camera move on the Main Camera, and behind and below the
	// ship the checkpoint's gun stand, a turret and a smooth-look gun that fire the bullets, a crocodile and a
	// marker that keeps its rotation.
	static void checkPoint(MouseLook look)
	{
		look.gameObject.AddComponent<CameraMove>();
		GameObject go = Build.at(Build.obj("CheckPoint"), 0f, EYE - 10f, -20f);
		Build.fill(go.AddComponent<CheckPointGuns>());
		Turret turret = Build.add<Turret>("Turret", go);
		turret.bulletPrefab = look.bulletPrefab;
		turret.gun = Build.obj("TurretGun", turret.gameObject).transform;
		Build.obj("Marker", turret.gameObject).AddComponent<FixedRotation>();
		Build.add<SimpleSmoothMouseLook>("SmoothLook", go).bulletPrefab = look.bulletPrefab;
		Animation anim = Build.add<Animation>("Crocodile", go);
		foreach (string clip in new[] { "Bite_Attack", "Die", "Idle", "Swim", "Walk" })
			anim.AddClip(new AnimationClip(), clip);
		anim.clip = anim.GetClip("Idle");
		anim.gameObject.AddComponent<CrocodileAnimator>();
		anim.gameObject.AddComponent<CrocodileMovement>();
	}

	// Trigger walls named "bound…" around the play area: an enemy that flies into one starts again from its
	// spawn point.
	static void bounds()
	{
		bound("bound_front", 0f, 130f, 262f, 2f);
		bound("bound_back", 0f, -130f, 262f, 2f);
		bound("bound_left", -130f, 0f, 2f, 262f);
		bound("bound_right", 130f, 0f, 2f, 262f);
	}

	static void bound(string name, float x, float z, float sizeX, float sizeZ)
	{
		BoxCollider b = Build.box(Build.at(Build.obj(name), x, EYE, z), 1f, true);
		b.size = new Vector3(sizeX, 200f, sizeZ);
	}
}
