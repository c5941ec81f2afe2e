/*
 * Builds the game's scene in code and fills in what its scripts leave unset. Build resets Engine,
 * points PlayerPrefs at the save file and seeds Random. It then runs BuildMenu, BuildGame and
 * BuildPrefabs under a root held inactive, so no Awake or OnEnable runs before FillAll has filled
 * what it can of the scripts' null public fields and labelled objects by name. Only then is the
 * root switched on and Frame called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using E = AVLanguageText.eText;

namespace Start
{
	// Unity's part: the game's scene built in code from the project's classes and wired as their fields say.
	// Unset fields get blank placeholders (no art), the shared parts of the scene, or Unity's empty defaults.
	public partial class GameScene
	{
		public const int ENEMY_LAYER = 9, BACK_LAYER = 10;
		public GameObject root, prefabs;
		public MenuController menu;
		public Game game;
		public HUD hud;
		public Camera menuCamera, gameCamera;

		// Labels translated by AVLanguageText, by the name of the field (or object) that holds them.
		static readonly Dictionary<string, E> labels = new Dictionary<string, E> {
			{"startBtn", E.START_GAME}, {"gloryBtn", E.GLORY}, {"topGangsterBtn", E.FACEBOOK_FRIENDS}, {"settingsBtn", E.SETTINGS},
			{"moreBtn", E.MORE_GAMES}, {"backBtn", E.BACK}, {"listBackBtn", E.BACK}, {"continueBtn", E.CONTINUE},
			{"buyCoinsBtn", E.BUY_COINS_AND_XP}, {"gunUpgradesBtn", E.GUN_UPGRADES}, {"jeepUpgradesBtn", E.JEEP_UPGRADES},
			{"henchmenBtn", E.HENCHMEN}, {"dropItemsBtn", E.DROP_ITEMS}, {"repairBtn", E.REPAIR}, {"repairKitBtn", E.REPAIR_KIT},
			{"upgradeBtn", E.UPGRADE}, {"later", E.LATER}, {"buyNow", E.UNLOCK_NOW}, {"ok", E.OK}, {"resumeBtn", E.RESUME},
			{"quitBtn", E.QUIT}, {"useBtn", E.USE}, {"restoreBtn", E.RESTORE_PURCHASES}, {"privacyBtn", E.PRIVACY_POLICY},
			{"signOutBtn", E.SIGN_OUT}, {"inviteBtn", E.INVITE}, {"claimBtn", E.CLAIM}, {"inviteAllBtn", E.INVITE_ALL},
			{"inviteSelectedBtn", E.INVITE_SELECTED}, {"pokeBtn", E.POKE}, {"fbBtn", E.BRAG_FOR}, {"dismissBtn", E.OK},
			{"emailUs", E.EMAIL_US}, {"notNow", E.NOT_NOW}, {"stars5", E.STARS5}, {"stars14", E.STARS_14}, {"bundle", E.BUNDLE},
			{"video", E.VIDEO_TEXT}, {"sfxMute", E.SOUNDS}, {"musicMute", E.MUSIC}, {"buyYesBtn", E.YES}, {"no", E.NO},
			{"buyMG42Btn", E.BUY_NOW}, {"tapToShoot", E.TOUCH_TO_SHOOT}, {"mouseToShoot", E.USE_MOUSE_TO_SHOOT},
			{"pressToReload", E.PRESS_TO_RELOAD}, {"pressForAir", E.PRESS_FOR_AIR_SUPPORT}, {"reloadWarning", E.RELOAD_NOW},
			{"reloadBar", E.RELOADING}, {"boxTutorial", E.BOX_TUTORIAL}, {"civilianTutorial", E.CIVILIAN_TUTORIAL},
			{"barrelTutorial", E.BARREL_TUTORIAL}, {"upgradeTutiorial", E.UPGRADE_TUTORIAL}, {"shieldTutiorial", E.UPGRADE_TUTORIAL2},
			{"unlockText", E.ITEM_UNLOCKED}, {"noVideoTxt", E.NO_VIDEO}, {"loadingTxt", E.VIDEO_LOADING}, {"completed", E.COMPLETED},
			{"restoreComplete", E.PURCHASES_RESTORED}, {"purchaseFailed", E.PURCHASE_FAILED}, {"buyMG42", E.MG42_BUY}, {"popup", E.ITEM_LOCKED},
			{"buyRepairPanel", E.REPAIR_KIT}, {"dailyReward", E.DAILY_REWARD}, {"rate1", E.ARE_YOU_ENJOYING}, {"rate2", E.FEEDBACK},
			{"shop", E.MAFIA_SHOP}, {"glory", E.GLORY_AND_STATISTICS}, {"levelComplete", E.LEVEL_COMPLETE},
			{"levelFailed", E.LEVEL_FAILED}, {"settings", E.SETTINGS}, {"purchase", E.BUY_COINS_AND_XP},
			{"invite", E.FACEBOOK_FRIENDS}, {"invite2", E.VIEW_FRIENDS}, {"errorWindow", E.NO_VIDEO}
		};
		// Objects that the scene holds switched off until the game shows them.
		static readonly HashSet<string> hidden = new HashSet<string> {
			"pauseScreen", "buyRepairPanel", "tapToShoot", "mouseToShoot", "pressToReload", "pressForGrenade", "pressForAir",
			"reloadGlow", "grenadeGlow", "airGlow", "boxTutorial", "civilianTutorial", "barrelTutorial", "heartPulse",
			"upgradeTutiorial", "shieldTutiorial", "buyMG42", "popup", "errorWindow", "unlockText", "reloadWarning", "reloadBar",
			"noMoney", "boxDrop", "exploding"
		};
		// Parts that are made blank for each field that names them; other unset parts are the scene's only one.
		static readonly Type[] blanks = {
			typeof(tk2dSprite), typeof(tk2dTextMesh), typeof(tk2dSpriteAnimator), typeof(tk2dUIItem), typeof(tk2dUIScrollableArea),
			typeof(Animator), typeof(AudioSource), typeof(AVtk2dButton), typeof(HealthBar), typeof(LevelBar), typeof(AirSupportCharge),
			typeof(LevelProgressBar)
		};

		// Builds the scene, its save in saveFile and its random numbers from seed, and starts it.
		public static GameScene Build(string saveFile, int seed)
		{
			// Called before any object is made, since every GameObject made with a name registers
			// itself in Engine.roots.
			Engine.Reset();
			PlayerPrefs.file = saveFile;
			// Seeded before building, so any Random.Range drawn while the scene is built or woken
			// follows this seed, and the same seed repeats a run.
			UnityEngine.Random.seed = seed;
			GameScene s = new GameScene();
			s.root = new GameObject("Scene");
			// AddComponent wakes components only on an active object, so Awake and OnEnable wait
			// until the root is activated after FillAll.
			s.root.SetActive(false);
			s.prefabs = Child(s.root.transform, "Prefabs", 0, 0, false);
			s.BuildMenu();
			s.BuildGame();
			s.BuildPrefabs();
			s.FillAll();
			s.root.SetActive(true);
			s.Frame();
			return s;
		}

		public static GameObject Child(Transform parent, string name, float x = 0, float y = 0, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, 0);
			// A name in hidden overrides active: Child(parent, "popup") is made inactive even with
			// active true. The same holds for blanks FillAll makes, such as one for a field named
			// exploding.
			go.SetActive(active && !hidden.Contains(name));
			return go;
		}

		public static T Add<T>(Transform parent, string name, float x = 0, float y = 0, bool active = true) where T : Component
		{
			return Child(parent, name, x, y, active).AddComponent<T>();
		}

		static T[] Many<T>(Transform parent, string prefix, int count, Action<T, int> setUp = null) where T : Component
		{
			T[] items = new T[count];
			for (int i = 0; i < count; i++)
			{
				// Names run prefix1, prefix2 and so on, each item 0.5 below the last: for count 3
				// the y positions are 0, -0.5 and -1. setUp gets the zero-based index.
				items[i] = Add<T>(parent, prefix + (i + 1), 0, -0.5f * i);
				if (setUp != null) setUp(items[i], i);
			}
			return items;
		}

		static void Label(GameObject go, E text)
		{
			// A text mesh takes the translation itself; any other object gets a child named label,
			// which is what FillAll checks so it never labels an object twice.
			GameObject target = go.GetComponent<tk2dTextMesh>() != null ? go : Child(go.transform, "label");
			target.AddComponent<AVLanguageText>().currentText = text;
		}

		static BoxCollider Collider(GameObject go, float width, float height, int layer)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(width, height, 0.2f);
			go.layer = layer;
			return box;
		}

		// Fills every component's unset public fields: blank placeholders (GameObjects, sprites, texts, buttons ...),
		// the scene's only instance of a shared part, Unity's empty arrays, lists and strings, and clips with a length.
		void FillAll()
		{
			List<Component> all = new List<Component>();
			CollectAll(root, all);
			Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
			foreach (Component c in all)
			{
				// Lists each component under its own type and every base type below MonoBehaviour
				// (engine components go on to System.Object), so a field typed as a base class can
				// find the one script derived from it.
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					if (!byType.ContainsKey(t)) byType[t] = new List<Component>();
					byType[t].Add(c);
				}
			}
			// Indexed rather than foreach because Fill appends its blanks to all; those are
			// visited and filled too when they are MonoBehaviours, though byType never learns of
			// them.
			for (int i = 0; i < all.Count; i++)
			{
				if (all[i] is MonoBehaviour) Fill(all[i], byType, all);
			}
			foreach (Component c in all.ToArray())
			{
				E text;
				// Tests only each object's Transform, so every object is checked once, by name. An
				// object named backBtn with no AVLanguageText and no label child gets a label
				// child showing E.BACK.
				if (c is Transform && labels.TryGetValue(c.name, out text) && c.GetComponent<AVLanguageText>() == null && c.transform.Find("label") == null)
				{
					Label(c.gameObject, text);
				}
			}
		}

		static void CollectAll(GameObject go, List<Component> all)
		{
			all.AddRange(go.GetComponents<Component>());
			for (int i = 0; i < go.transform.childCount; i++) CollectAll(go.transform.GetChild(i).gameObject, all);
		}

		void Fill(Component c, Dictionary<Type, List<Component>> byType, List<Component> all)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Only null fields are touched, so whatever the build steps set stays. The check
				// compares as object, so a destroyed Unity object still counts as set.
				if (f.GetValue(c) != null || f.IsInitOnly) continue;
				// Cases are tried in order. The last gives a field of another component type the
				// scene's instance only when exactly one component of that type, or derived from
				// it, exists; with none or several the field stays null.
				Type t = f.FieldType;
				if (t == typeof(GameObject))
				{
					// The new child is named after the field, and its Transform joins all so the
					// label pass sees it.
					GameObject blank = Child(c.transform, f.Name);
					f.SetValue(c, blank);
					all.Add(blank.transform);
				}
				else if (t == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
				else if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (Array.Exists(blanks, b => b.IsAssignableFrom(t)))
				{
					Component blank = Child(c.transform, f.Name).AddComponent(t);
					if (f.Name == "exploding") blank.gameObject.AddComponent<Animator>();
					f.SetValue(c, blank);
					// All the blank's components, including ones RequireComponent brought, join
					// all, so blank scripts get their own fields filled later in the loop.
					all.AddRange(blank.gameObject.GetComponents<Component>());
				}
				else if (typeof(Component).IsAssignableFrom(t) && byType.ContainsKey(t) && byType[t].Count == 1) f.SetValue(c, byType[t][0]);
			}
		}
	}
}
