/*
 * Covers level setup, the intro and cutscenes, horse riding, the shop, event points, winning and
 * failing, the menus, patrols, health bars, aiming, minimap fog and a few character helpers. Saved
 * values are written to PlayerPrefs before Level or Play, so they are read when the level starts.
 * Results are read back from UI components, the GameManager, PlayerPrefs and the host. Timed steps
 * use wait commands, often in pairs around a delay. FogProbe records the fog setting at the moment
 * the minimap camera renders.
 */
using System.Linq;
using Invector.CharacterController;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class GameTests : HostTest
{
    [Fact]
    public void G1_OnFootLevelRestoresSavesAndPlacesThePlayer()
    {
        PlayerPrefs.SetInt("Cash", 320);
        PlayerPrefs.SetInt("LightSwordBought", 1);
        PlayerPrefs.SetInt("ArmorBought", 1);
        PlayerPrefs.SetFloat("CurrentArmor", 60f);
        PlayerPrefs.SetFloat("CurrentThirst", 0f);
        var gm = Level(1);
        var level = gm.Levels[0];
        var ps = gm.player.GetComponent<PlayerScript>();
        var motor = gm.player.GetComponent<vThirdPersonMotor>();
        // From the saves: 320 coins, the light sword and armor owned but not the heavy sword, and
        // armor at 60.
        Assert.Equal("320", Get<Text>("Coins").text);
        Assert.True(Get<Button>("InventoryLightSword").interactable && Get<Button>("InventoryArmor").interactable);
        Assert.False(Get<Button>("InventoryHeavySword").interactable);
        Assert.True(ps.MeleeWeapons[0].GetComponent<PlayerWeapon>().hasBought && ps.hasArmor);
        Assert.Equal(60f, motor.currentArmor);
        Assert.Equal(0f, Get<Image>("ThirstFill").fillAmount);
        // Startup also sets stamina recovery to 0.2, takes shadows from the quality settings and
        // applies the level's fog colour to the render settings and to both cameras.
        Assert.Equal(0.2f, motor.staminaRecovery);
        Assert.Equal(LightShadowResolution.FromQualitySettings, level.directionalLight.GetComponent<Light>().shadowResolution);
        Assert.Equal(level.fog, RenderSettings.fogColor);
        Assert.Equal(level.fog, gm.playerCam.GetComponent<Camera>().backgroundColor);
        Assert.Equal(level.fog, gm.horseCam.GetComponentInChildren<Camera>().backgroundColor);
        Assert.True(level.Level_Data.All(d => d.activeSelf));
        // On foot the player is unparented at playerPos and the minimap follows it, while the
        // horse waits at horsePos with its ride off and the horse camera beside it.
        Assert.Null(gm.player.transform.parent);
        Near(level.playerPos.position, gm.player.transform.position);
        Assert.Same(gm.player.transform.Find("minimapTarget"), gm.miniMapCam.GetComponent<miniCameraScript>().MiniMapTarget);
        Assert.Same(gm.PlayerHelpTransform, gm.miniMapCam.GetComponent<Radar>().helpTransform);
        Assert.False(gm.currentHorse.GetComponent<HorseRide>().enabled);
        Near(level.horsePos.position, gm.currentHorse.transform.position);
        Near(level.horsePos.position, gm.horseCam.transform.position);
    }

    [Fact]
    public void G1_RidingLevelStartsOnTheHorseWithDefaultCashAndClampedThirst()
    {
        // Thirst of 110 is clamped to 100 and fills the bar fully, just as 0 left it empty in the
        // test above; with no Cash saved the coins read 200.
        PlayerPrefs.SetFloat("CurrentThirst", 110f);
        var gm = Level(2);
        Assert.Equal("200", Get<Text>("Coins").text);
        Assert.Equal(100f, gm.player.GetComponent<vThirdPersonMotor>().currentThirst);
        Assert.Equal(1f, Get<Image>("ThirstFill").fillAmount);
        Assert.True(gm.currentHorse.GetComponent<HorseRide>().enabled && Obj("Rider").activeSelf);
        Assert.Same(Obj("MountPoint").transform, gm.player.transform.parent);
        Near(gm.Levels[1].horsePos.position, gm.currentHorse.transform.position);
    }

    [Fact]
    public void Level3_StartsWith200CashAndNothingBought()
    {
        // Level 3 starts at 200 with nothing owned, whatever is saved, yet leaves the saved 900
        // untouched.
        PlayerPrefs.SetInt("Cash", 900);
        PlayerPrefs.SetInt("HeavySwordBought", 1);
        PlayerPrefs.SetInt("ArmorBought", 1);
        var gm = Level(3);
        Assert.Equal(200, gm.cash);
        Assert.False(Get<Button>("InventoryHeavySword").interactable || Get<Button>("InventoryArmor").interactable);
        Assert.False(gm.player.GetComponent<PlayerScript>().hasArmor);
        Assert.False(gm.player.GetComponent<PlayerScript>().MeleeWeapons[1].GetComponent<PlayerWeapon>().hasBought);
        Assert.Equal(900, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void G2_IntroShowsTheTitleThenHandsOverToThePlayer()
    {
        var gm = Level(1);
        // The title is up by 0.6 s and gone by 3.6 s; the player appears by 4.6 s with the fade,
        // the props and the manager's listener off; the objective shows between 4.6 and 5.6 s.
        Do("wait 0.6");
        Assert.True(Shown("Level1Title"));
        Assert.DoesNotContain("Cutscene", Example.Show());
        Do("wait 3");
        Assert.False(Shown("Level1Title"));
        Assert.False(gm.player.activeSelf);
        Do("wait 1");
        Assert.False(Shown("Fade"));
        Assert.False(Obj("CutsceneProps").activeSelf);
        Assert.False(gm.GetComponent<AudioListener>().enabled);
        Assert.True(gm.player.activeSelf && gm.playerCam.activeSelf && Obj("OnFootUI").activeSelf);
        Assert.False(Shown("Level1Objective"));
        Do("wait 1");
        Assert.True(Shown("Level1Objective"));
    }

    [Fact]
    public void G2_RidingLevelIntroBringsTheHorseRig()
    {
        // Level 2 opens on the horse rig, not on the player on foot.
        var gm = Play(2);
        Assert.True(gm.currentHorse.activeSelf && gm.horseCam.activeSelf && Obj("HorseUI").activeSelf);
        Assert.False(gm.player.activeSelf);
    }

    [Fact]
    public void G3_CutscenesStepWithCaptionsAndTheBriefPanelStartsPlay()
    {
        var gm = Level(4);
        // Level 4 opens with cutscenes, the first one up by 4.6 s.
        Do("wait 4.6");
        Assert.True(Obj("Cutscene1").activeSelf);
        Assert.False(gm.player.activeSelf);
        // NextCutscene fades; within 2 s the next cutscene replaces the old one and the fade
        // clears. Its caption shows 1 s later and is gone within 6 s.
        Do("click NextCutscene");
        Assert.True(Shown("Fade"));
        Do("wait 2");
        Assert.False(Obj("Cutscene1").activeSelf);
        Assert.True(Obj("Cutscene2").activeSelf);
        Assert.False(Shown("Fade"));
        Do("wait 1");
        Assert.True(Shown("Caption1"));
        Do("wait 6");
        Assert.False(Shown("Caption1"));
        Do("click NextCutscene", "wait 9");
        Assert.True(Obj("Cutscene3").activeSelf);
        Assert.DoesNotContain("[NextCutscene]", Example.Show());
        // SkipCutscene from the third cutscene ends the sequence within 1 s, hands play to the
        // player and shows the objective 2 s later, with no error logged.
        Do("click SkipCutscene", "wait 1");
        Assert.False(Obj("Cutscene3").activeSelf || Obj("Cutscenes").activeSelf || Obj("CutsceneProps").activeSelf);
        Assert.True(gm.player.activeSelf && gm.playerCam.activeSelf && Obj("OnFootUI").activeSelf);
        Do("wait 2");
        Assert.True(Shown("Level4Objective"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void G4_HorseTriggerMountRunAndDismount()
    {
        var gm = Play(1);
        var horse = gm.currentHorse;
        // Leaving the trigger clears currentHorse and hides Enter; re-entering restores both.
        Do("send Horse OnTriggerExit Player");
        Assert.False(Obj("Enter").activeSelf);
        Assert.Null(gm.currentHorse);
        Do("send Horse OnTriggerEnter Player");
        Assert.True(Obj("Enter").activeSelf);
        Assert.Same(horse, gm.currentHorse);
        Do("click Enter");
        Assert.True(Shown("Fade"));
        // After the 1 s fade the player sits at MountPoint with the horse rig on and the minimap
        // following the horse; the fade clears a second later.
        Do("wait 1");
        Assert.False(gm.player.activeSelf || gm.playerCam.activeSelf || Obj("OnFootUI").activeSelf);
        Assert.Same(Obj("MountPoint").transform, gm.player.transform.parent);
        Assert.True(horse.GetComponent<HorseRide>().enabled && Obj("HorseUI").activeSelf && gm.horseCam.activeSelf);
        Assert.Same(horse.transform.Find("minimapTarget_Horse"), gm.miniMapCam.GetComponent<miniCameraScript>().MiniMapTarget);
        Assert.Same(gm.HorseHelpTransform, gm.miniMapCam.GetComponent<Radar>().helpTransform);
        Do("wait 1");
        Assert.False(Shown("Fade"));
        // Run toggles forward speed to 6, camera speed to 4 and isRun to 1, and the second click
        // sets them back to 2, 3 and 0.
        Do("click Run");
        Assert.Equal(6f, horse.GetComponent<ThirdPersonCharacter>().speedForward);
        Assert.Equal(4f, gm.horseCam.GetComponent<FreeLookCam>().m_MoveSpeed);
        Assert.Equal(1f, horse.GetComponent<Animator>().GetFloat("isRun"));
        Do("click Run");
        Assert.Equal(2f, horse.GetComponent<ThirdPersonCharacter>().speedForward);
        Assert.Equal(3f, gm.horseCam.GetComponent<FreeLookCam>().m_MoveSpeed);
        Assert.Equal(0f, horse.GetComponent<Animator>().GetFloat("isRun"));
        // Dismount reverses the mount within 1 s and points the minimap back at the player.
        Do("click Dismount", "wait 1");
        Assert.True(gm.player.activeSelf && gm.playerCam.activeSelf && Obj("OnFootUI").activeSelf);
        Assert.Null(gm.player.transform.parent);
        Assert.False(horse.GetComponent<HorseRide>().enabled || Obj("HorseUI").activeSelf || gm.horseCam.activeSelf);
        Assert.Same(gm.player.transform.Find("minimapTarget"), gm.miniMapCam.GetComponent<miniCameraScript>().MiniMapTarget);
    }

    [Fact]
    public void G5_ShopSellsArmourRepairAndSwords()
    {
        var gm = Play(1);
        var motor = gm.player.GetComponent<vThirdPersonMotor>();
        // From the default 200, armor costs 50, leaving 150, and fills to 100, a fill of 1.
        Do("send ShopPoint OnTriggerEnter Player", "click BuyArmor");
        Assert.Equal("150", Get<Text>("Coins").text);
        Assert.Equal(150, PlayerPrefs.GetInt("Cash"));
        Assert.True(Get<Button>("InventoryArmor").interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("ArmorBought"));
        Assert.Equal(100f, motor.currentArmor);
        Assert.Equal(1f, Get<Image>("ArmorFill").fillAmount);
        Assert.Equal("Armour bought", Get<Text>("ShopMessage").text);
        motor.currentArmor = 50f;
        // Repair adds 25 armor (50 to 75, fill 0.75) for 25 coins, 150 to 125; the light sword
        // then costs 100, leaving 25.
        Do("click BuyRepairArmor");
        Assert.Equal(75f, motor.currentArmor);
        Assert.Equal(0.75f, Get<Image>("ArmorFill").fillAmount);
        Assert.Equal(75f, PlayerPrefs.GetFloat("CurrentArmor"));
        Assert.Equal(125, gm.cash);
        Do("click BuyLightSword");
        Assert.Equal(25, gm.cash);
        Assert.True(Get<Button>("InventoryLightSword").interactable);
        Assert.True(Obj("LightSword").GetComponent<PlayerWeapon>().hasBought);
        Assert.Equal(1, PlayerPrefs.GetInt("LightSwordBought"));
        Assert.Equal("Light sword bought", Get<Text>("ShopMessage").text);
    }

    [Fact]
    public void Shop_ChecksPriceAndWhatIsAlreadyBought()
    {
        PlayerPrefs.SetInt("Cash", 340);
        var gm = Play(1);
        var shop = Get<EventTriggerSystem>("ShopPoint");
        Do("send ShopPoint OnTriggerEnter Player");
        // From 340 the heavy sword costs 300 once; the repeat is refused, leaving 40.
        shop.BuyShopItem("HeavySword");
        shop.BuyShopItem("HeavySword");
        Assert.Equal(40, gm.cash);
        // Armor at 50 costs more than the 40 left, and repair is refused even though its 25 would
        // fit, because no armor is owned.
        shop.BuyShopItem("Armor");
        shop.BuyShopItem("RepairArmor");
        Assert.Equal(40, gm.cash);
        Assert.False(gm.player.GetComponent<PlayerScript>().hasArmor);
        Assert.Equal(0, PlayerPrefs.GetInt("ArmorBought"));
        gm.cash = 400;
        // With 400, armor sells once for 50; the second armor and the repair of full armor are
        // refused, leaving 350.
        shop.BuyShopItem("Armor");
        shop.BuyShopItem("Armor");
        shop.BuyShopItem("RepairArmor");
        Assert.Equal(350, gm.cash);
    }

    [Fact]
    public void G6_EventPointsFireForActivatorsAndTheConversationTypes()
    {
        var gm = Play(1);
        // Only the player sets off the water point.
        Do("send WaterPoint OnTriggerEnter Guard1");
        Assert.False(Obj("WaterHint").activeSelf);
        Do("send WaterPoint OnTriggerEnter Player");
        Assert.True(Obj("WaterHint").activeSelf && Get<AudioSource>("WaterPoint").isPlaying);
        Assert.Same(Obj("WaterPoint"), gm.currentResource);
        Do("send WaterPoint OnTriggerExit Player");
        Assert.False(Obj("WaterHint").activeSelf);
        Assert.Null(gm.currentResource);
        // Unlike the water point, leaving the shop keeps it as currentResource.
        Do("send ShopPoint OnTriggerEnter Player", "send ShopPoint OnTriggerExit Player");
        Assert.Same(Obj("ShopPoint"), gm.currentResource);

        var lines = Get<EventTriggerSystem>("TalkPoint").PointText;
        var story = Get<Text>("Story");
        // Lines are typed out: at 0.1 s the text is the first 1 to 4 characters of the first line,
        // and it is whole by 2.1 s. Each Next brings the following line, and Next hides on the
        // third.
        Do("send TalkPoint OnTriggerEnter Player", "wait 0.1");
        Assert.True(story.text.Length > 0 && story.text.Length < 5 && lines[0].StartsWith(story.text));
        Do("wait 2");
        Assert.Equal(lines[0], story.text);
        Do("click Next", "wait 2");
        Assert.Equal(lines[1], story.text);
        Do("click Next", "wait 2");
        Assert.Equal(lines[2], story.text);
        Assert.False(Obj("Next").activeSelf);
    }

    [Fact]
    public void G11_AllEnemiesKilledCompletesTheLevelWithFirstWinRewards()
    {
        // Thirst of 30 and the default cash of 200 make the first-win rewards visible as saved
        // cash of 300 and thirst of 45.
        PlayerPrefs.SetFloat("CurrentThirst", 30f);
        var gm = Play(1);
        int allDead = 0;
        gm.Levels[0].AllEnemiesDead.AddListener(() => allDead++);
        // Started so the test can see completion stop it.
        gm.Audios[2].Play();
        Do("send Guard1 GetHit 100", "send Guard2 GetHit 100");
        // The panel comes between 1.9 and 2.1 s after the kills, with time stopped, the HUD,
        // controls and minimap camera off and level 2 unlocked; askedPlaces[^1] is the last ad
        // place asked.
        Assert.Equal(1, allDead);
        Do("wait 1.9");
        Assert.False(Shown("LevelCompletePanel"));
        Do("wait 0.2");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(gm.uicontroller.HUD.activeSelf || gm.uicontroller.MobileControls.activeSelf || gm.miniMapCam.GetComponent<Camera>().enabled);
        Assert.False(gm.Audios[2].isPlaying);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(300, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(45f, PlayerPrefs.GetFloat("CurrentThirst"));
        Assert.Equal(4, ConsoliAds.Instance.askedPlaces[^1]);
        // A further kill after the win does not fire AllEnemiesDead again.
        gm.EnemyKilled();
        Assert.Equal(1, allDead);

        gm = Play(1);
        // The failed panel shows after the 0.5 s delay, by 0.6 s, with time stopped.
        gm.LevelFailed(0.5f);
        Do("wait 0.6");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(5, ConsoliAds.Instance.askedPlaces[^1]);
    }

    [Fact]
    public void LevelEnd_RewardsOnlyTheFirstWinAndLevel8ReturnsToTheMenu()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 5);
        var gm = Play(1);
        // With 5 levels unlocked, winning level 1 neither raises the count nor saves cash.
        gm.uicontroller.ShowLevelComplete();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));

        PlayerPrefs.SetInt("LevelsUnlocked", 8);
        gm = Play(8);
        gm.uicontroller.ShowLevelComplete();
        Assert.Equal(8, PlayerPrefs.GetInt("LevelsUnlocked"));
        // From level 8, NextLevel returns to scene 0 after about 12 s and leaves CurrentLevel at
        // 8.
        Do("click NextLevel", "wait 12.1");
        Assert.Equal(0, Host.loadedLevel);
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void G12_PauseResumeMenuRestartAndNextLevel()
    {
        var gm = Play(1);
        // Pause hides the HUD, stops time and asks ad place 3; Resume undoes it.
        Do("click Pause");
        Assert.True(Shown("PausePanel"));
        Assert.False(gm.uicontroller.HUD.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(3, ConsoliAds.Instance.askedPlaces[^1]);
        Do("click Resume");
        Assert.False(Shown("PausePanel"));
        Assert.True(gm.uicontroller.HUD.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Restart reloads scene 1 within 0.02 s under a new GameManager; Menu from there loads
        // scene 0.
        Do("click Pause", "click Restart", "wait 0.02");
        Assert.Equal(1, Host.loadedLevel);
        Assert.NotSame(gm, Get<GameManager>("GameManager"));
        Do("wait 5.6", "click Pause", "click Menu", "wait 0.02");
        Assert.Equal(0, Host.loadedLevel);

        gm = Play(1);
        gm.uicontroller.ShowLevelComplete();
        // NextLevel waits about 12 s: CurrentLevel is still 1 at 11.9 s and 2 by 12.1 s, and the
        // next level loads into the same scene 1.
        Do("click NextLevel", "wait 11.9");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Do("wait 0.2");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1, Host.loadedLevel);
        Assert.NotSame(gm, Get<GameManager>("GameManager"));
    }

    [Fact]
    public void G13_PatrolWalksItsWaypointsAndLoops()
    {
        Level(1);
        var patrol = Get<RunCirclesNavMesh>("Guard1");
        // The patrol reaches index 1 by 5 s and 2 by 7 s near Waypoint2, and is back at 0 by 14 s;
        // with destroy set, the guard is gone within 25 s.
        Do("wait 5");
        Assert.Equal(1, patrol.currentWaypoint);
        Do("wait 2");
        Assert.Equal(2, patrol.currentWaypoint);
        Near(Obj("Waypoint2").transform.position, patrol.transform.position, 1f);
        Do("wait 7");
        Assert.Equal(0, patrol.currentWaypoint);
        patrol.destroy = true;
        Do("wait 25");
        Assert.True(Obj("Guard1") == null);
    }

    [Fact]
    public void G13_WithoutRepeatThePatrolStopsOrParks()
    {
        Play(1);
        var patrol = Get<RunCirclesNavMesh>("Guard1");
        // Set to stop at 2 without repeat, the patrol turns itself off by 7.5 s with Waypoint3
        // left as its target.
        patrol.repeatWaypoints = false;
        patrol.allowStop = true;
        patrol.stopWaypoint = 2;
        Do("wait 7.5");
        Assert.False(patrol.enabled);
        Assert.Same(Obj("Waypoint3").transform, patrol.aicc.target);

        Play(1);
        patrol = Get<RunCirclesNavMesh>("Guard1");
        patrol.repeatWaypoints = false;
        // Without repeat or a stop, the patrol ends with no target, a kinematic body and itself
        // off.
        Do("wait 20");
        Assert.False(patrol.enabled);
        Assert.Null(patrol.aicc.target);
        Assert.True(patrol.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void G14_HealthBarScalesFacesTheCameraAndGoesAtZero()
    {
        Play(1);
        var bar = Obj("HealthBar");
        Do("send Guard1 GetHit 40", "wait 0.04");
        // A 40 hit from 100 leaves 60, giving an x scale of 0.6; the bar also faces the main
        // camera.
        Assert.Equal(0.6f, bar.transform.localScale.x, 3);
        var cam = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        Near((cam - bar.transform.position).normalized, bar.transform.forward);
        Do("send Guard1 GetHit 60", "wait 0.1");
        // Compared with == rather than Assert.Null, because a destroyed Unity object equals null
        // once the killing hit removes the bar.
        Assert.True(bar == null);
    }

    [Fact]
    public void G15_AimTurnsTheChestToTheTargetWithOffset()
    {
        Level(1);
        var aim = Get<AimScript>("Guard1");
        aim.Offset = new Vector3(0, 90, 0);
        Do("wait 0.1");
        Near((aim.Target.position - aim.transform.position).normalized, aim.transform.forward);
        var look = Quaternion.LookRotation(aim.Target.position - aim.spine.position);
        // The spine takes the direct look rotation turned a further 90 degrees about y by the
        // offset, while the body simply faces the target.
        Near(look * Quaternion.Euler(aim.Offset) * Vector3.forward, aim.spine.forward);
    }

    class FogProbe : MonoBehaviour
    {
        /// <summary>
        /// Starts true, so reading false also proves the minimap camera rendered.
        /// </summary>
        public bool fogWhileRendering = true;
        void OnPreRender() { fogWhileRendering = RenderSettings.fog; }
    }

    [Fact]
    public void G16_FogIsOffWhileTheMinimapRenders()
    {
        Level(1);
        var probe = Obj("MiniMapCamera").AddComponent<FogProbe>();
        Do("wait 0.02");
        // Fog is off during the minimap render yet on after it; with doWeHaveFogInScene false it
        // stays off.
        Assert.False(probe.fogWhileRendering);
        Assert.True(RenderSettings.fog);
        Get<DisableFog>("MiniMapCamera").doWeHaveFogInScene = false;
        Do("wait 0.02");
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void G17_DisableStaminaRecoveryStopsIt()
    {
        var gm = Level(1);
        Do("send GameManager DisableStaminaRecovery");
        Assert.Equal(0f, gm.player.GetComponent<vThirdPersonMotor>().staminaRecovery);
    }

    [Fact]
    public void G18_RandomAttackPicksBelowTheCount()
    {
        var animator = new GameObject("Fighter", typeof(Animator)).GetComponent<Animator>();
        animator.behaviours.Add(new vRandomAttackBehaviour { attackCount = 3 });
        // 200 triggers must give exactly 0, 1 and 2: every value below the count and none above
        // it.
        var seen = Enumerable.Range(0, 200).Select(i => { animator.SetTrigger("Attack"); return animator.GetInteger("RandomAttack"); }).Distinct().OrderBy(v => v);
        Assert.Equal(new[] { 0, 1, 2 }, seen);
    }

    [Fact]
    public void G19_WaypointGivesASubPointOrItsOwnPosition()
    {
        var waypoint = new GameObject("Waypoint").AddComponent<vWaypoint>();
        waypoint.transform.position = new Vector3(1, 0, 1);
        // With no sub points the random pick gives the waypoint's own position, and so does index
        // 1 past a one-item list.
        Assert.Equal(waypoint.transform.position, waypoint.GetRandomSubPoint());
        var sub = new GameObject("Sub").AddComponent<vPoint>();
        sub.transform.position = new Vector3(4, 0, 2);
        waypoint.subPoints.Add(sub);
        Assert.Equal(sub.transform.position, waypoint.GetSubPoint(0));
        Assert.Equal(sub.transform.position, waypoint.GetRandomSubPoint());
        Assert.Equal(waypoint.transform.position, waypoint.GetSubPoint(1));
    }

    [Fact]
    public void G20_BodyMemberForwardsDamageToItsAttackObject()
    {
        var member = new vBodyMember { attackObject = new GameObject("Fist").AddComponent<vMeleeAttackObject>() };
        member.SetActiveDamage(true);
        Assert.True(member.attackObject.damageActive);
    }
}
