/*
 * Runs level 1's two guards, its camera and its runner through trigger and AI messages, clicks and
 * waits, then checks guard fields, animator flags, the player's health and armor and which panels
 * show. Every test begins with Play or Level. Several tests place two waits around a delay, one
 * just short of it and one just past it, so the assertions pin down when a change happens as well
 * as what it is. Guard gets the EnemyAI_Alternate on a named object.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class EnemyTests : HostTest
{
    /// <summary>
    /// Looks the guard up on each call, so tests that start the level twice hold no reference from
    /// the first run.
    /// </summary>
    static EnemyAI_Alternate Guard(string name) { return Get<EnemyAI_Alternate>(name); }

    [Fact]
    public void G7_FrontVisionNeedsAClearLineAndRearVisionAnUncrouchedPlayer()
    {
        var gm = Play(1);
        var wall = new GameObject("Wall", typeof(BoxCollider));
        // Half-way between guard and player and one unit up, a 4-unit cube lies across the line
        // between them, so the front trigger alone must not detect.
        wall.transform.position = (Obj("Guard1").transform.position + gm.player.transform.position) / 2f + Vector3.up;
        wall.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        Do("send FrontVision OnTriggerEnter Player", "wait 0.1");
        Assert.False(Guard("Guard1").playerDetected);
        Object.Destroy(wall);
        // No new enter message is sent: detection once the wall is gone shows the guard keeps
        // checking its line of sight after the player has entered.
        Do("wait 0.1");
        Assert.True(Guard("Guard1").playerDetected);
        Assert.False(Guard("Guard1").transform.Find("FrontVision").gameObject.activeSelf);

        gm = Play(1);
        // Crouching is on only for the first send, and the disguise name only for the second; both
        // must go unseen, which the one assertion below covers.
        gm.player.GetComponent<vThirdPersonMotor>().isCrouching = true;
        Do("send RearVision OnTriggerStay Player");
        gm.player.GetComponent<vThirdPersonMotor>().isCrouching = false;
        gm.player.name = "PoliceDisguise";
        Do("send RearVision OnTriggerStay PoliceDisguise");
        Assert.False(Guard("Guard1").playerDetected);
        gm.player.name = "Player";
        // The plain uncrouched player is seen, and the rear trigger is then switched off as the
        // front one was.
        Do("send RearVision OnTriggerStay Player");
        Assert.True(Guard("Guard1").playerDetected);
        Assert.False(Guard("Guard1").transform.Find("RearVision").gameObject.activeSelf);
    }

    [Fact]
    public void G7_CameraAndRunnerFailTheLevelWhenTheySeeThePlayer()
    {
        Play(1);
        // The camera's failed panel comes within 1.1 s of the sighting.
        Do("send CameraVision OnTriggerEnter Player", "wait 0.1");
        Assert.True(Obj("CaughtText").activeSelf);
        Assert.False(Obj("CameraVision").activeSelf);
        Do("wait 1");
        Assert.True(Shown("LevelFailedPanel"));

        Play(1);
        Do("send RunVision OnTriggerEnter Player", "wait 0.1");
        Assert.True(Obj("CaughtText").activeSelf);
        Assert.False(Obj("RunVision").activeSelf);
        Assert.Same(Obj("RunPoint").transform, Get<AICharacterControl>("Runner").target);
        // The runner's panel is held back longer: still hidden 1.6 s after the sighting, shown by
        // 2.1 s.
        Do("wait 1.5");
        Assert.False(Shown("LevelFailedPanel"));
        Do("wait 0.5");
        Assert.True(Shown("LevelFailedPanel"));
    }

    [Fact]
    public void G8_AlertedGuardAlertsItsPartnerChasesAndPunchesInRange()
    {
        var gm = Play(1);
        var guard = Guard("Guard1");
        var animator = guard.GetComponent<Animator>();
        // Two units behind the guard on z, the player is in reach after a short chase.
        gm.player.transform.position = guard.transform.position + new Vector3(0, 0, -2);
        Do("send Guard1 PlayerDetected");
        // One detection message retags the guard, stops its patrol, targets the player with a 0.7
        // stopping distance and alerts Guard2 too.
        Assert.Equal("Enemy", guard.tag);
        Assert.False(guard.GetComponent<RunCirclesNavMesh>().enabled);
        Assert.Same(gm.player.transform, guard.GetComponent<AICharacterControl>().target);
        Assert.Equal(0.7f, guard.nma.stoppingDistance);
        Assert.True(Guard("Guard2").playerDetected && Guard("Guard2").partnersAlerted);
        // PunchA is set by 5 s and PunchB only by 8 s, so the punches go A then B.
        Do("wait 5");
        Assert.True(guard.inFightingStance);
        Assert.True(animator.GetBool("PunchA"));
        Assert.False(animator.GetBool("PunchB"));
        Do("wait 3");
        Assert.True(animator.GetBool("PunchB"));
        // Out of range the stance ends within 0.1 s; PunchA is cleared by hand so the 4 s wait can
        // show that no new punch is thrown.
        gm.player.transform.position = new Vector3(60, 0, 8);
        Do("wait 0.1");
        Assert.False(guard.inFightingStance);
        animator.SetBool("PunchA", false);
        Do("wait 4");
        Assert.False(animator.GetBool("PunchA"));

        Do("send Guard1 OnMouseDown");
        // Clicking the guard turns the player to face it.
        Near((guard.transform.position - gm.player.transform.position).normalized, gm.player.transform.forward);
    }

    [Fact]
    public void G8_OptimizedArmedGuardDetectedAtStartEquipsAndSwingsFacingThePlayer()
    {
        var gm = Level(1);
        var guard = Guard("Guard2");
        var animator = guard.GetComponent<Animator>();
        // The optimized mode and the detected state are set directly, without a PlayerDetected
        // message.
        guard.Optimized_AI = EnemyAI_Alternate.OPTIMIZED_AI.YES;
        guard.NPCState = EnemyAI_Alternate.NPC_STATE.Player_Detected;
        gm.player.transform.position = new Vector3(-10, 0, 12);
        Do("wait 0.02");
        Assert.True(Obj("Sword").activeSelf);
        // An armed chase stops at 1.2, wider than the punching guard's 0.7.
        Assert.Equal(1.2f, guard.nma.stoppingDistance);
        Do("wait 2.1");
        // At 2.12 s slash A is set but not B, with the guard facing +z; B follows within 2 s more.
        Assert.True(animator.GetBool("SwordSlashA"));
        Assert.False(animator.GetBool("SwordSlashB"));
        Near(new Vector3(0, 0, 1), guard.transform.forward);
        Do("wait 2");
        Assert.True(animator.GetBool("SwordSlashB"));
    }

    [Fact]
    public void G8_IdleWatchRunToPointAndTheOptimizedGuardFrozenUntilDetected()
    {
        var gm = Level(1);
        var guard = Guard("Guard1");
        guard.Optimized_AI = EnemyAI_Alternate.OPTIMIZED_AI.YES;
        Do("wait 1");
        // Left undetected, the optimized guard freezes: its body is kinematic and its controller,
        // agent and animator are off.
        Assert.True(guard.GetComponent<Rigidbody>().isKinematic);
        Assert.False(guard.GetComponent<AICharacterControl>().enabled || guard.nma.enabled || guard.GetComponent<Animator>().enabled);
        gm.player.transform.position = guard.transform.position + new Vector3(0, 0, -3);
        Do("send Guard1 PlayerDetected", "wait 6");
        // Detection undoes the freeze, and 6 s is enough to cover the 3 units: the guard ends
        // under 1 unit away and punching.
        Assert.False(guard.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Vector3.Distance(guard.transform.position, gm.player.transform.position) < 1f);
        Assert.True(guard.inFightingStance && guard.GetComponent<Animator>().enabled && guard.GetComponent<Animator>().GetBool("PunchA"));

        // Guard2 is detected before being told to idle, so idling must override a chase already
        // begun.
        Do("send Guard1 IdleWatch", "send Guard2 PlayerDetected", "send Guard2 IdleWatch", "wait 0.1");
        guard.GetComponent<Animator>().SetBool("PunchA", false);
        Do("wait 6");
        // With PunchA cleared, the 6 s wait shows Guard1 stopped punching after IdleWatch.
        Assert.False(guard.GetComponent<Animator>().GetBool("PunchA"));
        var watcher = Guard("Guard2");
        Assert.Null(watcher.GetComponent<AICharacterControl>().target);
        Assert.Equal(0f, watcher.nma.speed);
        Assert.True(watcher.GetComponent<Animator>().GetBool("StartAnim"));
        Do("send Runner RunToPoint RunPoint");
        Assert.Same(Obj("RunPoint").transform, Get<AICharacterControl>("Runner").target);
        Assert.Equal(1f, Get<NavMeshAgent>("Runner").speed);
    }

    [Fact]
    public void G9_ArmedSwingHurtsAListedTargetOncePerSwing()
    {
        var gm = Play(1);
        var motor = gm.player.GetComponent<vThirdPersonMotor>();
        motor.currentArmor = 4f;
        var fist = Guard("Guard1").rightforearm;
        fist.SendMessage("OnTriggerEnter", gm.player);
        Assert.Equal(100f, motor.currentHealth);
        Do("send Guard1 SetMeleeHittingTrue");
        // The three touches in one swing, Guard2 once and the player twice, must together take
        // armor from 4 to 0 and health from 100 to 94.
        fist.SendMessage("OnTriggerEnter", Obj("Guard2"));
        fist.SendMessage("OnTriggerEnter", gm.player);
        fist.SendMessage("OnTriggerEnter", gm.player);
        Assert.Equal(0f, motor.currentArmor);
        Assert.Equal(94f, motor.currentHealth);
    }

    [Fact]
    public void HitCheck_AnswersOnlyToTheEnemysCurrentAttackType()
    {
        var gm = Play(1);
        var motor = gm.player.GetComponent<vThirdPersonMotor>();
        Do("send Guard2 SetMeleeHittingTrue");
        // The fist touch is ignored, while the sword takes 20 health (100 to 80) and ends the
        // swing.
        Guard("Guard2").rightforearm.SendMessage("OnTriggerEnter", gm.player);
        Assert.Equal(100f, motor.currentHealth);
        Obj("Sword").SendMessage("OnTriggerEnter", gm.player);
        Assert.Equal(80f, motor.currentHealth);
        Assert.False(Guard("Guard2").hitting);
    }

    [Fact]
    public void G10_HitsHurtAndTheKillingHitShutsTheGuardDownOnce()
    {
        var gm = Play(1);
        var guard = Guard("Guard1");
        int killed = 0;
        guard.ThisKilled.AddListener(() => killed++);
        Do("send Guard1 GetHit 40");
        Assert.Equal(60, guard.GetComponent<HealthManager>().health);
        Assert.NotNull(Obj("BloodFX(Clone)"));
        Assert.True(guard.GetComponent<AudioSource>().isPlaying);
        Assert.True(guard.playerDetected);
        Do("send Guard1 SetCanBeHit");
        Assert.False(guard.canBeHit);
        Do("wait 0.42");
        Assert.True(guard.canBeHit);
        // GetHit 10 alone would leave 50, so reaching 0 also needs damage from
        // CallGetHitFromAnimator.
        Do("send Guard1 CallGetHitFromAnimator", "send Guard1 GetHit 10");
        Assert.Equal(0, guard.GetComponent<HealthManager>().health);
        Assert.Equal(1, gm.Levels[0].enemiesDefeated);
        Assert.Equal(1, killed);
        Assert.True(Obj("LootBag(Clone)").activeSelf);
        Assert.False(guard.transform.Find("radarSprite").gameObject.activeSelf);
        Assert.False(guard.rightforearm.GetComponent<BoxCollider>().enabled || guard.rightforearm.GetComponent<HitCheck>().enabled);
        Assert.False(guard.enabled || guard.nma.enabled || guard.GetComponent<AICharacterControl>().enabled || guard.GetComponent<CapsuleCollider>().enabled);
        Assert.True(guard.GetComponent<Animator>().GetBool("Dead"));
        // The body is deactivated between 4.9 and 5.1 s after death.
        Do("wait 4.9");
        Assert.True(guard.gameObject.activeSelf);
        Do("wait 0.2");
        Assert.False(guard.gameObject.activeSelf);
    }

    [Fact]
    public void G10_AKilledGuardPunchesNoMore()
    {
        var gm = Play(1);
        var guard = Guard("Guard1");
        var animator = guard.GetComponent<Animator>();
        gm.player.transform.position = guard.transform.position + new Vector3(0, 0, -2);
        Do("send Guard1 PlayerDetected", "wait 5");
        Assert.True(animator.GetBool("PunchA"));
        Do("send Guard1 GetHit 100");
        // Flags cleared after the kill stay clear: a dead guard throws no punch.
        animator.SetBool("PunchA", false);
        animator.SetBool("PunchB", false);
        Do("wait 4.8");
        Assert.False(animator.GetBool("PunchA") || animator.GetBool("PunchB"));
    }

    [Fact]
    public void G10_LevelFailAndPartnersIfKilledWaitForTheKillingHit()
    {
        Play(1);
        Guard("Guard1").SetLevelFailIfKilled(true);
        Guard("Guard1").alertPartnersAfter = EnemyAI_Alternate.AlertPartnersAfter.Killed;
        // A 10 hit leaves the guard alive; the further 90 makes 100, and only the kill brings the
        // panel and Guard2's alert.
        Do("send Guard1 GetHit 10", "wait 1.1");
        Assert.False(Shown("LevelFailedPanel") || Guard("Guard2").playerDetected);
        Do("send Guard1 GetHit 90", "wait 1.1");
        Assert.True(Shown("LevelFailedPanel") && Guard("Guard2").playerDetected);
    }

    [Fact]
    public void G10_StartGettingHitTakes50EveryFourSeconds()
    {
        Play(1);
        var guard = Guard("Guard1");
        guard.StartCoroutine("StartGettingHit");
        Do("wait 4.1");
        // Health of 50 at 4.1 s means exactly one hit so far and none at the start; the second
        // hit, near 8 s, kills.
        Assert.Equal(50, guard.GetComponent<HealthManager>().health);
        Assert.True(guard.GetComponent<Animator>().GetBool("GetHit"));
        Do("wait 4");
        Assert.True(guard.GetComponent<Animator>().GetBool("Dead"));
    }

    [Fact]
    public void KillEvents_FireAtTheirExactCount()
    {
        var gm = Play(1);
        int nth = 0, all = 0;
        foreach (var name in new[] { "Guard1", "Guard2" })
        {
            Guard(name).NoKilled = 1;
            Guard(name).NoOfKilled.AddListener(() => nth++);
            Guard(name).AllKilled.AddListener(() => all++);
        }
        // Each guard registers its own listeners, yet NoOfKilled fires once, on the first kill,
        // and AllKilled once, on the second.
        Do("send Guard1 GetHit 100");
        Assert.Equal(1, nth);
        Assert.Equal(0, all);
        Do("send Guard2 GetHit 100");
        Assert.Equal(1, nth);
        Assert.Equal(1, all);
    }
}
