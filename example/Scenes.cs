// The scene builders: what the Unity editor would have laid out and wired in the inspector.
using UnityEngine;
using UnityEngine.UI;

public partial class Host
{
    /// <summary>A new object, under p when given, placed at p's position plus (x, y, z).</summary>
    static GameObject Go(string name, Transform p = null, float x = 0, float y = 0, float z = 0, bool on = true)
    {
        var g = new GameObject(name);
        if (p) g.transform.parent = p;
        // The parent is set first and the position is then taken from it. For example, Go("eye",
        // enemy at (-3, 0, 40), 0, 0.3f, 0) lands at (-3, 0.3, 40).
        g.transform.position = (p ? p.position : Vector3.zero) + new Vector3(x, y, z);
        // Deactivation happens after parenting, so children of a hidden parent such as MapView
        // stay hidden with it even though they are themselves active.
        if (!on) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Each Text gets its own object under p. With on: false it starts hidden, as the Timer,
    /// DelayStatus and Instruction texts do.
    /// </summary>
    static Text Txt(string name, Transform p, string text = "", bool on = true)
    {
        Text t = Go(name, p, on: on).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>The score texts of the clear and failed dialogs.</summary>
    static Text[] Texts(Transform p) => System.Array.ConvertAll(new[] { "Kills", "Headshots", "Accuracy", "Time", "Mission" }, n => Txt(n, p));

    /// <summary>
    /// Buttons get no Image. The level buttons and Silencer add one separately where a sprite or
    /// tint should show.
    /// </summary>
    static Button Btn(string name, Transform p, bool on = true) => Go(name, p, on: on).AddComponent<Button>();

    /// <summary>
    /// The value is set once here. The bomb's sliders start at 2 and 0, reading 2:00.
    /// </summary>
    static Slider Sld(string name, Transform p, float value = 0, bool on = true)
    {
        Slider s = Go(name, p, on: on).AddComponent<Slider>();
        s.value = value;
        return s;
    }

    /// <summary>
    /// A sprite carries only a name, which Show prints in brackets for an Image that uses it.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };

    /// <summary>
    /// Each source gets its own clip named after the object, so Click, Music and Effect never share
    /// a clip.
    /// </summary>
    static AudioSource Src(string name, Transform p)
    {
        AudioSource a = Go(name, p).AddComponent<AudioSource>();
        a.clip = new AudioClip { name = name };
        return a;
    }

    /// <summary>
    /// The menu and every level call this, so each of those scenes gets its own Sound object with a
    /// PlaySound and three child sources.
    /// </summary>
    static void Sound()
    {
        PlaySound s = Go("Sound").AddComponent<PlaySound>();
        s.click = Src("Click", s.transform);
        s.music = Src("Music", s.transform);
        s.effect = Src("Effect", s.transform);
    }

    /// <summary>
    /// An env scene holds only an Env root with an inactive Terrain child.
    /// </summary>
    static void Env() => Go("Terrain", Go("Env").transform, on: false);

    static void Loader()
    {
        // NextLevelIndex 1 is the menu's index in Host's registrations.
        LevelController lc = Go("LevelController").AddComponent<LevelController>();
        Transform ui = Go("Loading").transform;
        // The slider sits under Panel inside Loading. The splash starts visible while GameLoading
        // starts hidden, so Show prints Loading, Panel, Slider and Splash at first.
        lc.loadingSlider = Sld("Slider", Go("Panel", ui).transform);
        lc.SplashLoadingScreen = Go("Splash", ui);
        lc.GameLoadingScreen = Go("GameLoading", ui, on: false);
        lc.loadOnStart = true;
        lc.NextLevelIndex = 1;
    }

    static void Menu()
    {
        // All menu scripts share the Menu object outside the Canvas, so Show's tree never prints
        // them.
        GameObject g = Go("Menu");
        MenuGUIManager m = g.AddComponent<MenuGUIManager>();
        GUIEvents ev = g.AddComponent<GUIEvents>();
        GUIlevelManager lv = g.AddComponent<GUIlevelManager>();
        g.AddComponent<MenuTimeScale>();
        g.AddComponent<PlayerControlsSwitch>();
        g.AddComponent<MenuTutorial>();
        Sound();
        // The soldier starts hidden at the scene origin.
        m.soldier = Go("Soldier", on: false);

        Transform c = Go("Canvas").transform;
        // LiveView is the only Canvas child active at start. MapView, SettingsPanel, QuitPanel,
        // VR_Ad_PopUp and LoadingScreenTemp all begin hidden, and so does Warning inside LiveView.
        m.LiveView = Go("LiveView", c);
        Transform live = m.LiveView.transform;
        m.removeAds = Btn("RemoveAds", live).gameObject;
        ev.GamePadDialogue = Go("GamePadDialogue", live);
        ev.JoyStick = Btn("JoyStick", live);
        // Each tick is a child of its button, so hiding the button hides the tick too.
        ev.JoyStickTik = Go("Tick", ev.JoyStick.transform);
        ev.Mobile = Btn("Mobile", live);
        ev.MobileTik = Go("Tick", ev.Mobile.transform);
        ev.Knife = Go("Knife", live);
        ev.warningStatus = Go("Warning", live, on: false);

        m.MapView = Go("MapView", c, on: false);
        Transform map = m.MapView.transform;
        // The three arrays are filled in step, with index i belonging to level i + 1. Every button
        // starts with the "locked" sprite, while the unlocked and current sprites are only stored
        // in lv.
        lv.levelButtons = new GameObject[9];
        lv.unlocked = new Sprite[9];
        lv.current = new Sprite[9];
        for (int i = 0; i < 9; i++)
        {
            Button b = Btn("Level" + (i + 1), map);
            b.gameObject.AddComponent<Image>().sprite = Spr("locked");
            lv.levelButtons[i] = b.gameObject;
            lv.unlocked[i] = Spr("unlocked" + (i + 1));
            lv.current[i] = Spr("current" + (i + 1));
        }
        lv.play = Btn("Play", map);
        // Both sliders live under the hidden LevelLoader bar, so they show only once that bar is
        // active.
        Transform bar = Go("LevelLoader", map, on: false).transform;
        m.LevelLoader = Sld("Slider", bar);
        lv.levelSlider = Sld("LevelSlider", bar);

        m.SettingsPanel = Go("SettingsPanel", c, on: false);
        Transform set = m.SettingsPanel.transform;
        // All four icons start active, but they are only seen when the hidden SettingsPanel is
        // shown.
        m.musicOn = Go("MusicOn", set);
        m.musicOff = Go("MusicOff", set);
        m.soundOn = Go("SoundOn", set);
        m.soundOff = Go("SoundOff", set);
        m.QuitPanel = Go("QuitPanel", c, on: false);
        m.VR_Ad_PopUp = Go("VR_Ad_PopUp", c, on: false);
        ev.LoadingScreenTemp = Go("LoadingScreenTemp", c, on: false);
    }

    static void Level()
    {
        // Managers first: LevelControl must start before the scripts that set the opening status.
        GameObject g = Go("GameManager");
        LevelControl lc = g.AddComponent<LevelControl>();
        g.AddComponent<PlayerProfile>();
        g.AddComponent<PlayerControlsSwitch>();
        g.AddComponent<StartScenceManager>();
        GameScores sc = g.AddComponent<GameScores>();
        ShopLockManager shop = g.AddComponent<ShopLockManager>();
        GUIEvents ev = g.AddComponent<GUIEvents>();
        GUIUpdatePlayMode hud = g.AddComponent<GUIUpdatePlayMode>();
        LevelRestartManager lr = g.AddComponent<LevelRestartManager>();
        GameEndSceneManager end = g.AddComponent<GameEndSceneManager>();
        Sound();

        // The player, its camera and weapons.
        GameObject pl = Go("Player");
        // The Player tag is how Host's show and move commands find this object.
        pl.tag = "Player";
        pl.AddComponent<Collider>();
        pl.AddComponent<InputControl>().lockControls = true; // locked during the intro
        FPSPlayer fp = pl.AddComponent<FPSPlayer>();
        // Hit points start full at 100, the value Show prints after "player hp".
        fp.hitPoints = fp.maximumHitPoints = 100;
        FPSRigidBodyWalker walker = pl.AddComponent<FPSRigidBodyWalker>();
        GameObject cam = Go("FPSCamera", pl.transform);
        cam.tag = "FPSCamera";
        Camera camera = cam.AddComponent<Camera>();
        CameraKick kick = cam.AddComponent<CameraKick>();
        SmoothMouseLook sml = cam.AddComponent<SmoothMouseLook>();
        CameraClimber climber = cam.AddComponent<CameraClimber>();
        // These override CameraClimber's defaults of 2 and 1. The player starts at the origin, 10
        // from the Climb object at (10, 0, 0), so canClimb stays false until the player is within
        // 3.
        climber.reach = 3;
        climber.climbHeight = 2;
        AudioListener listener = cam.AddComponent<AudioListener>();
        GameObject weapons = Go("Weapons", pl.transform);
        weapons.tag = "gun";
        PlayerWeapons pw = weapons.AddComponent<PlayerWeapons>();
        kick.weaponObj = weapons;
        WeaponBehavior knife = Go("knife", weapons.transform).AddComponent<WeaponBehavior>();
        WeaponBehavior weapon1 = Go("weapon1", weapons.transform).AddComponent<WeaponBehavior>();
        WeaponBehavior rifle = Go("rifle", weapons.transform).AddComponent<WeaponBehavior>();
        weapon1.bulletsLeft = weapon1.bulletsToReload = 1;
        rifle.bulletsLeft = rifle.bulletsToReload = 30;
        rifle.ammo = 90;
        // Index 0 is the knife, 1 is weapon1 and 2 is the rifle, so currentWeapon 2 selects the
        // rifle with 30 bullets loaded and 90 ammo.
        pw.weaponOrder = new[] { knife.gameObject, weapon1.gameObject, rifle.gameObject };
        pw.currentWeapon = 2;
        ev.cams = new[] { camera };

        // The Canvas: HUD, dialogs, map.
        Transform c = Go("Canvas").transform;
        GameObject play = Go("HUD", c);
        Transform h = play.transform;
        // The HUD object is both LevelControl's play dialog and GUIEvents' gameplay UI, so showing
        // or hiding it affects both.
        lc.playDialog = ev.gameplayUIObj = play;
        hud.btn_zoom = Btn("Zoom", h);
        hud.btn_reload = Btn("Reload", h);
        hud.btn_stand = Go("Stand", h);
        hud.btn_crouch = Go("Crouch", h);
        hud.btn_climb = Btn("ClimbButton", h);
        hud.btn_Silencer = Btn("Silencer", h);
        // The Image lets Show print the Silencer's tint when it differs from white. Its Count
        // child is a blank Text.
        hud.btn_Silencer.gameObject.AddComponent<Image>();
        Txt("Count", hud.btn_Silencer.transform);
        hud.btn_Silencer_Normal = Color.white;
        hud.btn_Silencer_Disabled = Color.gray;
        hud.sldr_reload = Sld("ReloadBar", h);
        hud.btn_taptopick = Btn("TapToPick", h).gameObject;
        hud.text_taptopickPad = Txt("PadPick", h, "Press A to pick up").gameObject;
        hud.GunsPanel = Go("GunsPanel", h);
        hud.currentWeapon = Go("Weapon", hud.GunsPanel.transform).AddComponent<Image>();
        hud.Guns = new[] { Spr("pistol"), Spr("rifle"), Spr("knife") };
        hud.txt_ammo = Txt("Ammo", h);
        hud.txt_Timer = Txt("Timer", h, "", false);
        hud.btnBomb = Btn("BombButton", h).gameObject;
        hud.playerWeapons = pw;
        hud.fpsRigidBodyWalker = walker;
        // LevelControl and GameEndSceneManager share this single Radar object.
        lc.Radar = end.radar = Go("Radar", h);
        ev.Knife = Go("Knife", h);
        lc.joystick = Go("Joystick", c);

        // This and each dialog below start hidden. At first the Canvas shows only HUD, Joystick
        // and AnimationGUI.
        lc.pauseDialog = Go("PauseDialog", c, on: false);
        sc.PasueCashText = Txt("Cash", lc.pauseDialog.transform);
        lc.clearDialog = Go("ClearDialog", c, on: false);
        // Texts returns Kills, Headshots, Accuracy, Time and Mission in that order, so t[0] to
        // t[4] match the fields. The failed dialog gets its own five.
        Text[] t = Texts(lc.clearDialog.transform);
        sc.CompletekillsText = t[0]; sc.CompleteheadshotsText = t[1]; sc.CompleteAccuracyText = t[2];
        sc.CompletehTimeText = t[3]; sc.CompleteMissionText = t[4];
        lc.failedDialog = Go("FailedDialog", c, on: false);
        t = Texts(lc.failedDialog.transform);
        sc.FailedkillsText = t[0]; sc.FailedheadshotsText = t[1]; sc.FailedAccuracyText = t[2];
        sc.FailedTimeText = t[3]; sc.FailedMissionText = t[4];
        lc.videoDialog = Go("VideoDialog", c, on: false);
        lc.videoDialogStatusText = Txt("Status", lc.videoDialog.transform);
        lc.delayStatusText = Txt("DelayStatus", c, "", false);
        lc.levelLoadingObj = Go("LevelLoading", c, on: false);
        // This slider is kept in no field, so it exists only to appear in Show under LevelLoading.
        Sld("Slider", lc.levelLoadingObj.transform);
        lc.CoinsDialog = Go("CoinsDialog", c, on: false);
        lc.HealthRecoveryDialog = Go("HealthRecoveryDialog", c, on: false);
        shop.BundleObj = Go("Bundle", c, on: false);
        lc.Map = Go("Map", c, on: false);
        MapEnemyIndication mi = lc.Map.AddComponent<MapEnemyIndication>();
        mi.player = pl.transform;
        // Unlike the objects made by Go, this one is created with a RectTransform, which the cast
        // below requires of its transform.
        GameObject marker = new GameObject("PlayerMarker", typeof(RectTransform));
        marker.transform.parent = lc.Map.transform;
        mi.playerIndicator = (RectTransform)marker.transform;

        // The intro that the level start skips.
        GameObject soldier = Go("Soldier", null, 0, 0, -3);
        lr.soldier = soldier;
        lr.throwWeapon = Go("Hand", soldier.transform).AddComponent<ThrowWeapon>();
        lr.AnimationCamera = Go("AnimationCamera", null, 0, 2, -6);
        lr.AnimationGUI = Go("AnimationGUI", c);
        lr.knife = Go("KnifePickup", null, 1, 0, 2);
        lr.knifeWeapon = knife;
        lr.pw = pw;
        lr.sml = sml;
        lr.player = pl;
        lr.playerCamera = camera;
        lr.SpawnPoint = Go("SpawnPoint");
        lr.Wireless = Go("Wireless", null, 1, 0, -3);

        // HQ radio and the sniper camera.
        GameObject radio = Go("Radio");
        // The instruction text starts hidden under the Canvas and is reachable only through this
        // field.
        radio.AddComponent<InstructionsManager>().instructionText = Txt("Instruction", c, "", false);
        GHQCommunication ghq = Go("GHQ", radio.transform).AddComponent<GHQCommunication>();
        // Each instruction carries only an ID: two for the ground and one for the helicopter.
        ghq.ground_instructions = new[] { new Instruction { instructionID = "go_north" }, new Instruction { instructionID = "enemy_ahead" } };
        ghq.heli_instructions = new[] { new Instruction { instructionID = "heli_coming" } };
        ghq.skip = Btn("Skip", c, false).gameObject;
        // The sniper camera sits at (0, 10, 60) with its Camera disabled.
        GameObject sniper = Go("SniperCamera", null, 0, 10, 60);
        sniper.tag = "SniperCamera";
        sniper.AddComponent<Camera>().enabled = false;
        sniper.AddComponent<Animator>();
        sniper.AddComponent<LookAtTargetSimple>();

        // Cover points, waypoints and enemies (about 40 ahead, beyond their listen distance of 20).
        Transform cover = Go("CoverPoints", Go("CoverManager").AddComponent<EnemiesCoverPointsManager>().transform).transform;
        // The three cover points sit at (-5, 0, 25), (0, 0, 28) and (5, 0, 25). Each has a safe
        // child 2 further along z and a fire child 1 nearer, so Cover2's are at z 30 and 27.
        float[] cx = { -5, 0, 5 }, cz = { 25, 28, 25 };
        for (int i = 0; i < 3; i++)
        {
            GameObject cp = Go("Cover" + (i + 1), cover, cx[i], 0, cz[i]);
            Go("safe", cp.transform, 0, 0, 2);
            Go("fire", cp.transform, 0, 0, -1);
            // Each cover point's LookAtTarget starts disabled.
            cp.AddComponent<LookAtTarget>().enabled = false;
        }
        // Both waypoints are at x -3, at z 36 and 46, and are shared by every enemy.
        GameObject[] wayPoints = { Go("WayPoint1", null, -3, 0, 36), Go("WayPoint2", null, -3, 0, 46) };
        GameObject enemies = Go("Enemies");
        float[] ex = { -3, 0, 3 }, ez = { 40, 42, 40 };
        for (int i = 0; i < 3; i++)
        {
            GameObject e = Go("Enemy" + (i + 1), enemies.transform, ex[i], 0, ez[i]);
            // 1 << 9 is 512, the mask bit for layer 9, so each enemy's mask selects the layer the
            // enemies are on.
            e.layer = 9;
            e.AddComponent<Collider>();
            e.AddComponent<NavMeshAgent>();
            e.AddComponent<Animator>();
            e.AddComponent<AnimationController>();
            e.AddComponent<EnemyAttack>();
            e.AddComponent<CharacterDamage>();
            EnemyAI ai = e.AddComponent<EnemyAI>();
            ai.mask = 1 << 9;
            ai.wayPoints = wayPoints;
            // Only Enemy1 (i = 0) has patrol set.
            ai.patrol = i == 0;
            // The eye sits 0.3 above the enemy's origin. The colliders child sits 1 above and
            // carries its own Collider.
            ai.seenDetection = Go("eye", e.transform, 0, 0.3f, 0).transform;
            ai.colliderss = Go("colliders", e.transform, 0, 1, 0);
            ai.colliderss.AddComponent<Collider>();
            e.transform.rotation = Quaternion.Euler(0, 180, 0); // facing the player's start
        }

        // The level end and its cut-scene.
        GameObject levelEnd = Go("LevelEnd", null, 0, 0, 80);
        // The player must come within 3 of (0, 0, 80) for MissionCompletionHandler to start the
        // end scene. On the centre line that means z 77 or more.
        levelEnd.AddComponent<MissionCompletionHandler>().reach = 3;
        end.playerCamera = camera;
        end.levelEnd = Go("Beacon", levelEnd.transform); // hidden by the end scene; the handler stays active
        // The scene camera starts hidden at (5, 5, 75), and its AudioListener is disabled as well.
        GameObject sceneCam = end.sceneCamera = Go("SceneCamera", null, 5, 5, 75, false);
        sceneCam.AddComponent<Camera>();
        sceneCam.AddComponent<AudioListener>().enabled = false;
        sceneCam.AddComponent<GUILayer>();
        sceneCam.AddComponent<SmoothFollow>();
        sceneCam.AddComponent<SmoothLookAt>().enabled = false;
        // The helicopter starts hidden at (0, 0, 100), where the sitting soldier stands visible.
        end.Heli = Go("Heli", null, 0, 0, 100, false);
        end.Heli.AddComponent<AudioSource>().clip = new AudioClip { name = "heli" };
        end.Heli_Animator = end.Heli.AddComponent<Animator>();
        end.runningSoldier = Go("RunningSoldier", null, 2, 0, 80, false);
        // The running soldier starts hidden at (2, 0, 80) with agent speed 5. That is about 15.1
        // from the reach point at (0, 0, 95), well outside the handler's reach of 3.
        end.runningSoldier.AddComponent<NavMeshAgent>().speed = 5;
        end.sittingSoldier = Go("SittingSoldier", null, 0, 0, 100);
        end.reachPoint = Go("ReachPoint", null, 0, 0, 95).transform;
        end.seeFromPoint = Go("SeeFromPoint", null, 15, 5, 90).transform;
        // The fade object starts hidden, carrying its LevelLoadFade.
        end.fadeObj = Go("Fade", on: false);
        end.fadeObj.AddComponent<LevelLoadFade>();
        end.enemies = enemies;
        end.bgMusic = new AudioClip { name = "victory" };
        end.audioListener = listener;

        // The bomb and something to climb.
        CountDown bomb = Go("Bomb", null, 0, 0, -5).AddComponent<CountDown>();
        // The bomb sits at (0, 0, -5) reading 2:00. Its first Tick turns the minutes to 1 and the
        // seconds to 59.
        bomb.minutClock = Sld("Minutes", bomb.transform, 2);
        bomb.secondClock = Sld("Seconds", bomb.transform, 0);
        // The Climb object is not parented, so it stays at (10, 0, 0).
        Go("Climb", null, 10, 0, 0).tag = "Climb";
    }
}
