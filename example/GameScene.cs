/*
 * Builds scene 1, the game, in code. It sets up the UI and wires it into a UIController, then
 * creates a GameManager object with three AudioSources and a CutSceneManager. Next come the
 * player, the horse, the cameras and the minimap, the level-4 cutscenes, eight levels whose data
 * objects all start off, and the level-1 enemies and trigger points. The helpers Panel, Point,
 * AddHitCheck, Vision and Guard build the pieces that repeat. Several button lambdas read ride,
 * shop and talk, which are assigned only further down, so those buttons rely on Game having run to
 * its end before any click.
 */
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;

public static partial class Scenes
{
    /// <summary>
    /// Gives a new UnityEvent with exactly one listener, so each Shop event below can be set inline
    /// in an object initializer.
    /// </summary>
    static UnityEvent Event(UnityAction call)
    {
        var e = new UnityEvent();
        e.AddListener(call);
        return e;
    }

    // ---------------------------------------------------------------- scene 1
    static void Game()
    {
        RenderSettings.fog = true;
        // A null parent makes UIController a root object; the HUD, the panels and the labels hang
        // under it.
        var ui = Ui("UIController", null);
        var uic = ui.AddComponent<UIController>();
        var gmObject = New("GameManager", null, typeof(AudioListener), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        var gm = gmObject.AddComponent<GameManager>();
        var cm = gmObject.AddComponent<CutSceneManager>();
        gm.Audios = gmObject.GetComponents<AudioSource>();
        uic.gm = gm;
        uic.cutscene_gm = cm;
        uic.buttonClick = New("ButtonClick", null, typeof(AudioSource)).GetComponent<AudioSource>();
        // These start null and are filled in later. The lambdas capture the variables, not their
        // values, so Run, Buy and Next read the assigned objects at click time; a click before
        // that assignment would throw a NullReferenceException.
        HorseRide ride = null;
        EventTriggerSystem shop = null, talk = null;

        uic.HUD = Ui("HUD", ui);
        var hud = uic.HUD.AddComponent<vHUDController>();
        hud.ArmorFill = Ui("ArmorFill", uic.HUD).AddComponent<Image>();
        // The armour bar starts empty, at a fill of 0.
        hud.ArmorFill.fillAmount = 0f;
        hud.ThirstFill = Ui("ThirstFill", uic.HUD).AddComponent<Image>();
        uic.coinsAmount = Label("Coins", uic.HUD, "0");
        uic.MobileControls = Ui("MobileControls", ui);
        uic.cameraMovePad = Ui("CameraPad", uic.MobileControls);
        Btn("Pause", uic.MobileControls, () => uic.PauseGame(0));
        // OnFootUI starts inactive, so Enter and the inventory buttons under it are hidden along
        // with it.
        uic.OnFootUI = Ui("OnFootUI", uic.MobileControls, false);
        var enter = Btn("Enter", uic.OnFootUI, () => gm.MountDismountHorse(true)).gameObject;
        enter.SetActive(false);
        uic.Inventory_Panel = Ui("Inventory", uic.OnFootUI);
        // Makes four buttons in the order Fists, LightSword, HeavySword, Armor, none with a click
        // listener. Only index 0 is interactable, so, for example, InventoryLightSword is built
        // locked.
        uic.InventoryItems_Butt = new[] { "Fists", "LightSword", "HeavySword", "Armor" }.Select((n, i) => Btn("Inventory" + n, uic.Inventory_Panel, null, i == 0).gameObject).ToArray();
        uic.HorseUI = Ui("HorseUI", uic.MobileControls, false);
        Btn("Run", uic.HorseUI, () => ride.Startrunning());
        Btn("Dismount", uic.HorseUI, () => gm.MountDismountHorse(false));

        uic.CutScene_Samaan = Ui("CutsceneProps", ui);
        var caught = Label("CaughtText", ui, "You have been seen!", false).gameObject;
        uic.BuyShop_Panel = Ui("ShopPanel", ui, false);
        var shopMessage = Label("ShopMessage", uic.BuyShop_Panel, "");
        // Each iteration has its own item variable, so each button passes its own name; for
        // example, BuyRepairArmor calls shop.BuyShopItem("RepairArmor").
        foreach (var item in new[] { "Armor", "RepairArmor", "LightSword", "HeavySword" })
            Btn("Buy" + item, uic.BuyShop_Panel, () => shop.BuyShopItem(item));
        var waterHint = Label("WaterHint", ui, "Fresh water", false).gameObject;
        var talkPanel = Ui("ConversationPanel", ui, false);
        Label("Story", talkPanel, "").gameObject.AddComponent<AutoType>();
        Btn("Next", talkPanel, () => talk.NextStory());

        // Resume is made with a null parent, and Panel then moves it under PausePanel ahead of
        // Restart and Menu.
        uic.Pause_Panel = Panel("PausePanel", ui, uic, Btn("Resume", null, () => uic.PauseGame(1)));
        uic.LevelComplete_Panel = Panel("LevelCompletePanel", ui, uic, Label("Complete", null, "Level complete"), Btn("NextLevel", null, uic.NextLevelLoad));
        // The failure panel has only its label, then Restart and Menu; it has no NextLevel button.
        uic.LevelFailed_Panel = Panel("LevelFailedPanel", ui, uic, Label("Failed", null, "Level failed"));
        // Loading is a plain inactive object with no tween, so SetActive alone shows or hides it.
        uic.loading_Panel = Ui("Loading", ui, false);
        Label("LoadingText", uic.loading_Panel, "Loading...");

        // The player starts hidden on the horse's mount point; the horse and the cameras start off.
        var player = New("Player", null, typeof(CapsuleCollider), typeof(vThirdPersonController));
        player.tag = "Player";
        // A centre of 0.9 with a height of 1.8 spans y from 0 to 1.8 above the origin, so the
        // capsule stands on the object's feet; Guard uses the same values.
        player.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.9f, 0);
        player.GetComponent<CapsuleCollider>().height = 1.8f;
        var ps = player.AddComponent<PlayerScript>();
        ps.vtdc = player.GetComponent<vThirdPersonController>();
        New("minimapTarget", player);
        ps.MeleeWeapons = new[] { "LightSword", "HeavySword" }.Select(n => New(n, player, typeof(PlayerWeapon))).ToArray();
        foreach (var weapon in ps.MeleeWeapons) weapon.SetActive(false);
        var horse = New("Horse", null, typeof(Rigidbody), typeof(Animator), typeof(ThirdPersonCharacter), typeof(BoxCollider));
        horse.GetComponent<BoxCollider>().isTrigger = true;
        ride = horse.AddComponent<HorseRide>();
        ride.horseMountPos = New("MountPoint", horse);
        ride.rider = New("Rider", horse);
        ride.EnterButton = enter;
        New("minimapTarget_Horse", horse);
        player.transform.SetParent(ride.horseMountPos.transform);
        player.SetActive(false);
        horse.SetActive(false);
        var horseCam = New("HorseCamera", null, typeof(FreeLookCam));
        // The Camera is on the HorseCamera's child, not on HorseCamera itself, which carries the
        // FreeLookCam.
        New("Camera", horseCam, typeof(Camera));
        horseCam.SetActive(false);
        var playerCam = New("PlayerCamera", null, typeof(Camera));
        playerCam.tag = "MainCamera";
        playerCam.SetActive(false);
        var mini = New("MiniMapCamera", null, typeof(Camera), typeof(miniCameraScript), typeof(Radar), typeof(DisableFog));
        mini.GetComponent<DisableFog>().doWeHaveFogInScene = true;
        gm.player = player;
        gm.playerCam = playerCam;
        gm.currentHorse = horse;
        gm.horseCam = horseCam;
        gm.miniMapCam = mini;
        gm.HorseHelpTransform = New("HorseHelpTransform", null).transform;
        gm.PlayerHelpTransform = New("PlayerHelpTransform", null).transform;

        // Cutscenes: level 4 has three scenes and two captions. Each scene holds its own buttons:
        // Skip, and Next where another scene follows.
        cm.CutSceneParent = Ui("Cutscenes", null);
        // The cutscene camera is active from the start, under a root UI object that is itself
        // active.
        New("CutsceneCamera", cm.CutSceneParent, typeof(Camera)).tag = "MainCamera";
        // Makes eight entries, one per level, each with empty arrays rather than null; only index
        // 3, level 4, is filled below.
        cm.cutscene = Enumerable.Range(1, 8).Select(n => new CutScene { cutScenes = new GameObject[0], cutSceneTexts = new GameObject[0] }).ToArray();
        cm.cutscene[3].cutScenes = Enumerable.Range(1, 3).Select(k => Ui("Cutscene" + k, cm.CutSceneParent, false)).ToArray();
        foreach (var scene in cm.cutscene[3].cutScenes)
        {
            // [^1] is the last scene, compared by reference, so Cutscene1 and Cutscene2 get
            // NextCutscene and Cutscene3 gets only SkipCutscene.
            if (scene != cm.cutscene[3].cutScenes[^1]) Btn("NextCutscene", scene, cm.NextCutScene_DirectCall);
            // The coroutine is started by its name on uic, so the name is looked up when the
            // button is clicked rather than checked at compile time.
            Btn("SkipCutscene", scene, () => uic.StartCoroutine("ShowBriefPanel"));
        }
        cm.cutscene[3].cutSceneTexts = new[] { "The caravan leaves at dawn.", "Its guards never sleep." }.Select((c, k) => Label("Caption" + (k + 1), ui, c).gameObject).ToArray();
        foreach (var caption in cm.cutscene[3].cutSceneTexts) Tween(caption);

        // Indexed by n - 1, so level 1 gets the first objective.
        string[] objectives = { "Defeat both guards of the outpost.", "Ride to the village.", "Escape without your gear.", "Follow the caravan.", "Reach the well.", "Cross the pass.", "Take the fort.", "Win the last stand." };
        // gm.Levels[k] holds level k + 1.
        gm.Levels = Enumerable.Range(1, 8).Select(n =>
        {
            var title = Label("Level" + n + "Title", ui, "Level " + n).gameObject;
            var objective = Label("Level" + n + "Objective", ui, objectives[n - 1]).gameObject;
            Tween(title);
            Tween(objective);
            var level = new GameManager.LevelManager
            {
                Level_Data = new[] { title, New("Level" + n + "Enemies", null), New("Level" + n + "Props", null), New("Level" + n + "Pickups", null), New("Level" + n + "Triggers", null), New("Level" + n + "Ambience", null), objective },
                playerPos = At(New("Level" + n + "PlayerStart", null), n, 0, 0).transform,
                horsePos = At(New("Level" + n + "HorseStart", null), n, 0, 5).transform,
                directionalLight = New("Level" + n + "Sun", null, typeof(Light)),
                fog = new Color(0.5f, 0.55f, 0.6f + n * 0.04f),
                music = new AudioClip("Level" + n + "Music"),
                AllEnemiesDead = new UnityEvent(),
                isStartWithHorse = n == 2,
                hasCutscene = n == 4,
            };
            foreach (var data in level.Level_Data) data.SetActive(false);
            return level;
        }).ToArray();

        // Level 1: two guards who are partners, a security camera and a runner.
        var enemies = gm.Levels[0].Level_Data[1];
        gm.Levels[0].levelEnemies = 2;
        gm.Levels[0].allKilledComplete = true;
        // BloodFX and the inactive LootBag are roots shared by every guard built below.
        var blood = New("BloodFX", null);
        var loot = New("LootBag", null);
        loot.SetActive(false);
        var guard1 = Guard("Guard1", enemies, new Vector3(10, 0, 10), player, blood, true);
        // These three arrays line up by index: entry 0 pairs the loot with ThisEnemyKilled and the
        // number 0.
        guard1.instantiateObject = new[] { loot };
        guard1.instantiateAfter = new[] { EnemyAI_Alternate.EnableAfter.ThisEnemyKilled };
        guard1.InstantiateAfter_NoKilled = new[] { 0 };
        // The patrol reuses the NavMeshAgent and AICharacterControl that Guard added. Its first
        // waypoint is the guard's own start, (10, 0, 10), then (14, 0, 10) and (14, 0, 14).
        var patrol = guard1.gameObject.AddComponent<RunCirclesNavMesh>();
        patrol.speed = 0.6f;
        patrol.nma = guard1.GetComponent<NavMeshAgent>();
        patrol.aicc = guard1.GetComponent<AICharacterControl>();
        patrol.waypoint = new[] { At(New("Waypoint1", enemies), 10, 0, 10), At(New("Waypoint2", enemies), 14, 0, 10), At(New("Waypoint3", enemies), 14, 0, 14) };
        var guard2 = Guard("Guard2", enemies, new Vector3(-10, 0, 10), player, blood, true);
        guard2.Current_Attack_Type = EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon;
        // The sword is a child of Guard2's right forearm, so it follows the arm. Its HitCheck
        // deals 20, against the 10 of the bare forearm set in Guard.
        var blade = New("Sword", guard2.rightforearm, typeof(BoxCollider));
        blade.GetComponent<BoxCollider>().isTrigger = true;
        var sword = AddHitCheck(blade, guard2, HitCheck.AttackType.MeleeWeapon, 20);
        sword.hasWeapon = true;
        sword.Weapon_ReHit_Time = 2f;
        sword.Weapon_Attack_Range = 1.2f;
        sword.MeleeWeapon_Animation = new[] { "SwordSlashA", "SwordSlashB" };
        blade.SetActive(false);
        // Each guard names the other as its partner, and both use AlertPartnersAfter.Both.
        guard1.partners = new[] { guard2.gameObject };
        guard2.partners = new[] { guard1.gameObject };
        guard1.alertPartnersAfter = guard2.alertPartnersAfter = EnemyAI_Alternate.AlertPartnersAfter.Both;

        // The camera sits under Level1Enemies, so it is off whenever that object is. Vision puts
        // its eye 3 units ahead in local z, because the type is not RearVision.
        var securityCamera = At(New("SecurityCamera", enemies), 0, 3, -12);
        Vision(securityCamera, "CameraVision", PlayerDetected.VisionType.Camera).caughtText = caught;
        // With watchful set to false, the runner gets no front or rear vision, only the RunVision
        // below. RunPoint lies 20 units further along x, at (40, 0, 0).
        var runner = Guard("Runner", enemies, new Vector3(20, 0, 0), player, blood, false);
        runner.incrementEnemiesKilled = false;
        var runVision = Vision(runner.gameObject, "RunVision", PlayerDetected.VisionType.RunOnSight);
        runVision.caughtText = caught;
        runVision.runOnSightTarget = At(New("RunPoint", enemies), 40, 0, 0).transform;

        // The points of interest, each a trigger that the player walks into.
        shop = Point("ShopPoint", new Vector3(5, 0, -5), EventTriggerSystem.PointType.Shop, uic.BuyShop_Panel);
        // A single Shop whose four events only write a message into ShopMessage.
        shop.shops = new[] { new Shop {
            ArmorBuyEvents = Event(() => shopMessage.text = "Armour bought"),
            ArmorRepairEvents = Event(() => shopMessage.text = "Armour repaired"),
            LightSwordBuyEvents = Event(() => shopMessage.text = "Light sword bought"),
            HeavySwordBuyEvents = Event(() => shopMessage.text = "Heavy sword bought") } };
        Point("WaterPoint", new Vector3(-5, 0, -5), EventTriggerSystem.PointType.WaterResource, waterHint).resourceValue = 25f;
        // Point already wires the talk panel to the enter and exit events; Point_Panel gets the
        // same panel as well.
        talk = Point("TalkPoint", new Vector3(0, 0, -8), EventTriggerSystem.PointType.Conversation, talkPanel);
        talk.Point_Panel = talkPanel;
        talk.PointText = new[] { "Guards watch the outpost day and night.", "Crouch when you pass behind them.", "Buy armour before you fight." };

        uic.fade_panel = Ui("Fade", ui);
        // Unlike the other tweened panels, the fade panel starts marked shown.
        Tween(uic.fade_panel, true);
    }

    /// <summary>A hidden tweened panel with its own items, then Restart and Menu.</summary>
    static GameObject Panel(string name, GameObject ui, UIController uic, params Component[] items)
    {
        var panel = Ui(name, ui);
        Tween(panel);
        // Items made with a null parent are roots until here; reparenting puts them under the
        // panel, ahead of Restart and Menu.
        foreach (var item in items) item.transform.SetParent(panel.transform);
        Btn("Restart", panel, uic.Restart);
        Btn("Menu", panel, uic.GoToMM);
        return panel;
    }

    static EventTriggerSystem Point(string name, Vector3 position, EventTriggerSystem.PointType type, GameObject panel)
    {
        // Adds an AudioSource beside the trigger collider.
        var point = At(New(name, null, typeof(BoxCollider), typeof(AudioSource)), position.x, position.y, position.z);
        point.GetComponent<BoxCollider>().isTrigger = true;
        var ets = point.AddComponent<EventTriggerSystem>();
        ets.Point_Type = type;
        // Registers the "Player" tag, the tag given to the player object, as a trigger activator.
        ets.activatorTags.Add("Player");
        // The panel is captured, so entering shows it and leaving hides it again.
        ets.EnterEvents.AddListener(() => panel.SetActive(true));
        ets.ExitEvents.AddListener(() => panel.SetActive(false));
        return ets;
    }

    static HitCheck AddHitCheck(GameObject o, EnemyAI_Alternate owner, HitCheck.AttackType type, int damage)
    {
        var hc = o.AddComponent<HitCheck>();
        hc.Attack_Type = type;
        hc.eai = owner;
        // Registers the "Player" tag, the tag given to the player object, in HitObjectTags.
        hc.HitObjectTags.Add("Player");
        hc.damage = damage;
        return hc;
    }

    static PlayerDetected Vision(GameObject enemy, string name, PlayerDetected.VisionType type)
    {
        var eye = New(name, enemy, typeof(BoxCollider));
        // The eye sits 1 unit up and either 2 units behind (RearVision) or 3 units ahead (every
        // other type), in the enemy's local space.
        eye.transform.localPosition = new Vector3(0, 1, type == PlayerDetected.VisionType.RearVision ? -2 : 3);
        eye.GetComponent<BoxCollider>().isTrigger = true;
        var vision = eye.AddComponent<PlayerDetected>();
        vision.parentEnemyObject = enemy;
        vision.visionType = type;
        return vision;
    }

    static EnemyAI_Alternate Guard(string name, GameObject parent, Vector3 position, GameObject player, GameObject blood, bool watchful)
    {
        // At sets the world position after parenting, so the guard stands at the given point
        // whatever its parent is.
        var g = At(New(name, parent, typeof(NavMeshAgent), typeof(Animator), typeof(HealthManager), typeof(Rigidbody), typeof(AICharacterControl),
            typeof(AudioSource), typeof(CapsuleCollider), typeof(HandToHandCombat), typeof(MeleeWeapons)), position.x, position.y, position.z);
        // Tagged "NPC", and starts with 100 health.
        g.tag = "NPC";
        g.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.9f, 0);
        g.GetComponent<CapsuleCollider>().radius = 0.3f;
        g.GetComponent<CapsuleCollider>().height = 1.8f;
        g.GetComponent<HealthManager>().health = 100;
        var ai = g.AddComponent<EnemyAI_Alternate>();
        ai.NPCState = EnemyAI_Alternate.NPC_STATE.Patrolling;
        ai.Optimized_AI = EnemyAI_Alternate.OPTIMIZED_AI.NO;
        ai.getHitAudio = new[] { new AudioClip("Punched") };
        ai.bloodParticle = blood;
        // The position is in world space: x is moved by 0.3, y is fixed at 1.2 and z is unchanged,
        // so Guard1 at (10, 0, 10) gets a forearm at (10.3, 1.2, 10). It is a trigger carrying a
        // fist HitCheck of 10.
        ai.rightforearm = At(New("RightForearm", g, typeof(BoxCollider)), position.x + 0.3f, 1.2f, position.z);
        ai.rightforearm.GetComponent<BoxCollider>().isTrigger = true;
        AddHitCheck(ai.rightforearm, ai, HitCheck.AttackType.Hand2Hand, 10);
        // The left forearm is an empty child, with no collider or HitCheck.
        ai.leftforearm = New("LeftForearm", g);
        if (watchful)
        {
            Vision(g, "FrontVision", PlayerDetected.VisionType.FrontVision);
            Vision(g, "RearVision", PlayerDetected.VisionType.RearVision);
        }
        // Both the pivot and the bar are placed at the same world point, 2.2 up, so the bar sits
        // on the pivot itself.
        At(New("HealthBar", At(New("HealthBarPivot", g), position.x, 2.2f, position.z)), position.x, 2.2f, position.z).AddComponent<EnemyHealthBarScript>();
        New("radarSprite", g, typeof(SpriteRenderer));
        At(New("Chest", g), position.x, 1.3f, position.z);
        // Each guard's AimScript targets the player's transform.
        g.AddComponent<AimScript>().Target = player.transform;
        return ai;
    }
}
