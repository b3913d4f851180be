/*
 * Drives an enemy NPC that idles or patrols until PlayerDetected switches it to chasing the player
 * through AICharacterControl and its NavMeshAgent. FixedUpdate compares the agent's remaining
 * distance with its stopping distance to start or stop a self-restarting attack coroutine: punches
 * timed by HandToHandCombat, or swings timed by the equipped HitCheck. GetHit lowers the
 * HealthManager's health, and on the fatal hit it runs the kill bookkeeping once (GameManager
 * count, spawned objects, UnityEvents), then turns off movement, colliders and this component and
 * deactivates the object five seconds later. Listed partners are alerted through AlertPartners, at
 * most once, guarded by partnersAlerted.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using System;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.Events;

public class EnemyAI_Alternate : MonoBehaviour {

    /// <summary>
    /// Found by name in Start; supplies the player and the per-level kill counts that GetHit
    /// compares.
    /// </summary>
    private GameManager gameManager;

    [Header("==================== AI Settings ====================")]
    public NPC_STATE NPCState;
    public OPTIMIZED_AI Optimized_AI;
    public bool playerDetected;
    public AudioClip[] getHitAudio;
    public bool levelFailIfKilled;
    public bool incrementEnemiesKilled = true;
    public bool isDead;
    /// <summary>
    /// When not empty, Start plays this Animator state and sets StartAnim; PlayerDetected,
    /// RunToPoint and GetHit clear StartAnim again.
    /// </summary>
    public string startAnim = string.Empty;


    [Header("==================== AI Attack Behaviour ====================")]
    public ATTACK_TYPE Current_Attack_Type;
    private HandToHandCombat hand2handCombat;
    private MeleeWeapons meleeWeapons;
    [HideInInspector]
    public GameObject bloodParticle;
    /// <summary>
    /// InitializeWeapons searches its children for melee HitChecks; on death its BoxCollider and
    /// HitCheck are switched off, so it must carry both.
    /// </summary>
    public GameObject rightforearm;
    public GameObject leftforearm;
    /// <summary>
    /// Opened and closed by SetMeleeHittingTrue/False and read by HitCheck, which deals damage only
    /// while it is true and clears it after a hit, so each swing lands at most once.
    /// </summary>
    public bool hitting;
    public enum ATTACK_TYPE
    {
        HandToHand, MeleeWeapon, RangedWeapon
    }


    [Header("==================== Instantiate Settings ====================")]

    public GameObject[] instantiateObject;
    public EnableAfter[] instantiateAfter;
    public int[] InstantiateAfter_NoKilled;

    public enum EnableAfter
    {
        AllEnemiesKilled = -1, ThisEnemyKilled = 0, NumberOfEnemies = 1
    }

    public enum DisableAfter
    {
        AllEnemiesKilledDisableAfter = -1, ThisEnemyKilledDisableAfter = 0, NumberOfEnemiesDisableAfter = 1
    }

    [Header("==================== Do After Killed Settings ====================")]
    [SerializeField]
    public TriggerEvents ThisKilled;
    [SerializeField]
    public TriggerEvents AllKilled;
    [SerializeField]
    public TriggerEvents NoOfKilled;
    public int NoKilled;


    [System.Serializable]
    public class TriggerEvents : UnityEvent { }



    [Header("==================== Arrow Update Settings ====================")]
    public bool updateArrow;
    public EnableAfter updateAfter;
    public int numberOfEnemies3;


    [Header("===== AI Partners Settings =====")]
    public GameObject[] partners;
    public bool partnersAlerted;
    public AlertPartnersAfter alertPartnersAfter = AlertPartnersAfter.None;


    [HideInInspector]
    public NavMeshAgent nma;
    private Animator animator;
    private HealthManager hm;
    /// <summary>
    /// True once an attack coroutine has been started; keeps FixedUpdate from starting another on
    /// every physics step.
    /// </summary>
    public bool inFightingStance;


    public enum AlertPartnersAfter
    {
        Killed, PlayerDetected, Both, None
    }

    public enum NpcType
    {
        Enemy, Friendly
    }

    public enum OPTIMIZED_AI
    {
        YES, NO
    }

    public enum NPC_STATE
    {
        Idle_Watch, Player_Detected, Patrolling
    }


    private SpriteRenderer[] spriteRenderers;



    // Use this for initialization
    void Start()
    {
        // An object named GameManager must exist in the scene when this runs.
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        meleeWeapons = GetComponent<MeleeWeapons>();
        hand2handCombat = GetComponent<HandToHandCombat>();
        nma = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        hm = GetComponent<HealthManager>();

        if (startAnim != string.Empty)
        {
            animator.SetBool("StartAnim", true);
            animator.Play(startAnim);

        }


        // Optimized NPCs start frozen: no physics, no steering, no navigation and no animation
        // until PlayerDetected switches them all back on.
        if (Optimized_AI == OPTIMIZED_AI.YES)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<AICharacterControl>().enabled = false;
            nma.enabled = false;
            animator.enabled = false;
        }


        // Must come before EquipMeleeWeapon, whose loop reads the AvailableMeleeWeapon list filled
        // here.
        InitializeWeapons();

        if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon)
        {
            meleeWeapons.EquipMeleeWeapon();
        }
        else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon)
        {
            //ranged weapon equip
        }
        else
        {
            // Hand-to-hand enemies close to 0.3 units while idle; PlayerDetected later widens this
            // to 0.7.
            nma.stoppingDistance = 0.3f;
        }

        // Runs last, so the weapon list is filled and the start animation, the optimized freeze
        // and the 0.3 stop distance set above don't undo the detection.
        if (NPCState == NPC_STATE.Player_Detected)
        {
            PlayerDetected();
        }

    }

    public void InitializeWeapons()
    {

        // Passing true includes inactive children as well as the forearm itself; only HitChecks of
        // type MeleeWeapon with hasWeapon set are added, and each call appends them again.
        Transform[] right = rightforearm.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in right)
        {
            if (obj.GetComponent<HitCheck>())
            {
                if (obj.GetComponent<HitCheck>().Attack_Type == HitCheck.AttackType.MeleeWeapon)
                {
                    if (obj.GetComponent<HitCheck>().hasWeapon == true)
                    {
                        meleeWeapons.AvailableMeleeWeapon.Add(obj.GetComponent<HitCheck>());
                    }
                }
            }
        }

        Transform[] left = leftforearm.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in left)
        {
        }


    }



    public void SetLevelFailIfKilled(bool val)
    {
        levelFailIfKilled = val;
    }




    void FixedUpdate()
    {

        // The agent is off while an optimized NPC is frozen and after death, so the whole step is
        // skipped then.
        if (nma.enabled)
        {

            // Chasing speed is 0.5 when the player's motor walks freely by default and 0.8
            // otherwise; speed is left alone while undetected.
            if (playerDetected && gameManager.player.GetComponent<vThirdPersonMotor>().freeWalkByDefault == true)
            {
                nma.speed = 0.5f;
            }
            else if (playerDetected)
            {
                nma.speed = 0.8f;
            }

            if (nma.remainingDistance <= nma.stoppingDistance && playerDetected == true)
            {

                // HAND 2 HAND COMBAT
                if (Current_Attack_Type == ATTACK_TYPE.HandToHand)
                {
                    if (inFightingStance == false)
                    {
                        // Coroutines started by a string name can only be stopped by that same
                        // string, which is why every start and stop here uses names.
                        StopCoroutine("StartSwordAttack");
                        StartCoroutine("StartPunching");
                        inFightingStance = true;
                    }
                }
                // MELEE WEAPON COMBAT
                else if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon)
                {
                    if (inFightingStance == false)
                    {
                        StopCoroutine("StartPunching");
                        StartCoroutine("StartMeleeAttack");
                        inFightingStance = true;
                    }
                }
                // RANGED WEAPON COMBAT
                else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon)
                {
                    //ranged combat
                }
            }
            else if (nma.remainingDistance > nma.stoppingDistance && playerDetected == true)
            {
                if (Current_Attack_Type == ATTACK_TYPE.HandToHand)
                {
                    if (inFightingStance == true)
                    {
                        inFightingStance = false;
                        StopCoroutine("StartPunching");
                    }
                }
                else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon)
                {
                    animator.SetBool("Aim", false);
                }
            }
        }

    }


    [HideInInspector]
    public bool canBeHit = true;


    public void SetCanBeHit()
    {
        canBeHit = false;
        StartCoroutine("CanBeHit");
    }

    public IEnumerator CanBeHit()
    {
        yield return new WaitForSeconds(0.4f);
        canBeHit = true;
    }



    // HAND TO HAND COMBAT MECHANISM
    public IEnumerator StartPunching()
    {
        // isDead is checked only when each cycle starts, so after death the next restart ends the
        // chain.
        if (isDead == false)
        {
            if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon)
            {
                yield return null;
            }

            // With Hand2Hand_Attack_Speed 3, PunchA fires at 3 s and PunchB at 6 s, then the
            // coroutine restarts: one pair every 6 seconds.
            yield return new WaitForSeconds(hand2handCombat.Hand2Hand_Attack_Speed);
            animator.SetTrigger("PunchA");
            yield return new WaitForSeconds(hand2handCombat.Hand2Hand_Attack_Speed);
            animator.SetTrigger("PunchB");
            // Restarting by name keeps the chain stoppable with StopCoroutine("StartPunching").
            StartCoroutine("StartPunching");

        }
    }


    // MELEE WEAPON COMBAT MECHANISM
    public IEnumerator StartMeleeAttack()
    {
        if (isDead == false)
        {
            if (Current_Attack_Type == ATTACK_TYPE.HandToHand)
            {
                yield return null;
            }

            // Needs an equipped weapon whose MeleeWeapon_Animation holds at least two trigger
            // names; each trigger follows a Weapon_ReHit_Time wait.
            yield return new WaitForSeconds(meleeWeapons.Current_Equipped_Weapon.Weapon_ReHit_Time);
            // Uses the enemy's own height as y, so it turns only about the vertical axis toward
            // the player.
            transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));
            animator.SetTrigger(meleeWeapons.Current_Equipped_Weapon.MeleeWeapon_Animation[0]);

            yield return new WaitForSeconds(meleeWeapons.Current_Equipped_Weapon.Weapon_ReHit_Time);
            transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));
            animator.SetTrigger(meleeWeapons.Current_Equipped_Weapon.MeleeWeapon_Animation[1]);

            StartCoroutine("StartMeleeAttack");

        }
    }



    /// <summary>
    /// Every 4 seconds plays GetHit and takes 50 health while health is above zero, then sets Dead;
    /// it restarts itself and does not go through GetHit.
    /// </summary>
    public IEnumerator StartGettingHit()
    {
        yield return new WaitForSeconds(4f);
        animator.SetTrigger("GetHit");

        if (GetComponent<HealthManager>().health > 0)
        {
            GetComponent<HealthManager>().health -= 50;
        }
        if (GetComponent<HealthManager>().health <= 0)
        {
            animator.SetBool("Dead", true);
        }

        StartCoroutine("StartGettingHit");

    }


    /// <summary>
    /// These open and close the window in which HitCheck may deal damage.
    /// </summary>
    public void SetMeleeHittingTrue()
    {
        hitting = true;
    }
    public void SetMeleeHittingFalse()
    {
        hitting = false;
    }




    /// <summary>
    /// Only partners carrying EnemyAI_Alternate react; partners[] must hold no null entries.
    /// Killed alerts them once this enemy is dead, PlayerDetected before, Both either way.
    /// </summary>
    public void AlertPartners()
    {
        // Example: with Killed, the test passes only once isDead is true, so a call made while
        // alive does nothing and leaves partnersAlerted false, letting the death call in GetHit
        // reach the partners; None never passes.
        if (alertPartnersAfter == AlertPartnersAfter.Both || alertPartnersAfter == (isDead ? AlertPartnersAfter.Killed : AlertPartnersAfter.PlayerDetected))
        {
            // Set before the loop, so partners that alert back during it don't call again.
            partnersAlerted = true;
            for (int i = 0; i < partners.Length; i++)
            {
                // A partner whose own partnersAlerted is false then calls its own AlertPartners,
                // so alerts spread along linked partners.
                if (partners[i].GetComponent<EnemyAI_Alternate>() != null)
                {
                    partners[i].GetComponent<EnemyAI_Alternate>().PlayerDetected();
                }
            }
        }
    }





    public void PlayerDetected()
    {
        if (isDead == false)
        {
            // State, flag and StartAnim are updated before the components are turned back on, so
            // FixedUpdate sees a detected NPC as soon as the agent runs.
            NPCState = NPC_STATE.Player_Detected;
            playerDetected = true;

            gameObject.tag = "Enemy";  //change tag from "NPC" to "Enemy" if the NPC is alerted
            animator.SetBool("StartAnim", false);

            // Undoes the freeze made for optimized NPCs (AICharacterControl is turned on below).
            GetComponent<Rigidbody>().isKinematic = false;
            nma.enabled = true;
            animator.enabled = true;

            // Patrolling is switched off so it stops replacing AICharacterControl's target.
            if (GetComponent<RunCirclesNavMesh>())
            {
                if (GetComponent<RunCirclesNavMesh>().enabled == true)
                {
                    GetComponent<RunCirclesNavMesh>().enabled = false;
                }
            }

            if (GetComponent<PedestrianBehaviour>())
            {
                GetComponent<PedestrianBehaviour>().enabled = false;
            }


            GetComponent<AICharacterControl>().enabled = true;
            // From here the agent chases the player's transform.
            GetComponent<AICharacterControl>().target = gameManager.player.transform;

            if (partnersAlerted == false)
            {
                AlertPartners();
            }


            // Equipping also sets the agent's stopping distance to the weapon's
            // Weapon_Attack_Range.
            if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon)
            {
                meleeWeapons.EquipMeleeWeapon();
            }
            else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon)
            {
                //ranged weapon equip
            }

            else
            {
                // Replaces the 0.3 set in Start, so hand-to-hand enemies stop 0.7 units away once
                // chasing.
                nma.stoppingDistance = 0.7f;
            }

        }
    }



    /// <summary>
    /// Stops chasing and attacking and resumes patrolling if a RunCirclesNavMesh is present;
    /// re-enabling it resets the route to waypoint 0.
    /// </summary>
    public void IdleWatch()
    {
        if (isDead == false)
        {
            NPCState = NPC_STATE.Idle_Watch;
            playerDetected = false;
            inFightingStance = false;
            // Both attack chains are stopped by name and the stance cleared, so FixedUpdate can
            // start an attack again after a later detection.
            StopCoroutine("StartPunching");
            StopCoroutine("StartMeleeAttack");
            animator.SetBool("StartAnim", true);
            GetComponent<AICharacterControl>().target = null;
            // Speed 0 holds the NPC still; re-enabling RunCirclesNavMesh below sets the speed back
            // to its own value and resets it to waypoint 0.
            nma.speed = 0;

            if (GetComponent<RunCirclesNavMesh>())
            {
                if (GetComponent<RunCirclesNavMesh>().enabled == false)
                {
                    GetComponent<RunCirclesNavMesh>().enabled = true;
                }
            }
        }
    }


    /// <summary>
    /// Called by the RunOnSight vision: sends the NPC to target at speed 1 without setting
    /// playerDetected, so FixedUpdate starts no attack.
    /// </summary>
    public void RunToPoint(Transform target)
    {
        animator.SetBool("StartAnim", false);
        GetComponent<AICharacterControl>().target = target;
        nma.speed = 1f;

    }


    /// <summary>
    /// Any hit turns an NPC into an Enemy, alerts partners and interrupts its swing; a survivor
    /// becomes detected, and a hit that leaves health at or below zero runs the death sequence.
    /// </summary>
    public void GetHit(int damage, bool showBlood = true)
    {

        if (CompareTag("NPC"))
        {
            tag = "Enemy";
        }


        animator.SetBool("StartAnim", false);
        if (partnersAlerted == false)
        {
            AlertPartners();
        }
        hitting = false;
        animator.SetTrigger("GetHit");

        //if the enemy has health 
        if (hm.health > 0)
        {
            if (showBlood)
            {
                Instantiate(bloodParticle, new Vector3(transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity);
            }
            hm.health -= damage;
            // getHitAudio must hold at least one clip, since Random.Range with ints excludes its
            // upper bound.
            GetComponent<AudioSource>().PlayOneShot(getHitAudio[UnityEngine.Random.Range(0, getHitAudio.Length)]);
        }


        //after getting hit check to see if enemy is dead?
        if (hm.health > 0)
        {
            if (playerDetected == false)
            {
                PlayerDetected();
            }

        }
        else
        {
            // Stopped by the name it was started with, so the running punches end.
            StopCoroutine("StartPunching");
            hitting = false;
            // Clamps negative health to 0, e.g. -20 becomes 0.
            hm.health = 0;



            // isDead makes the kill count, spawns and events run once even if more hits arrive;
            // the shutdown steps after this block repeat on every such hit.
            if (isDead == false)
            {
                isDead = true;
                gameObject.tag = "Untagged";

                // With alert after Killed, this is the call that reaches the partners, since
                // isDead is now true.
                if (partnersAlerted == false)
                {
                    AlertPartners();
                }

                if (levelFailIfKilled == true)
                {
                    // Level failure starts on the fatal hit only.
                    gameManager.StartCoroutine("LevelFailedTransition", 1f);
                }

                // Runs before the enemiesDefeated comparisons below, so they see the count as
                // EnemyKilled leaves it.
                if (incrementEnemiesKilled)
                {
                    gameManager.EnemyKilled();
                }

                //=========================== INSTANTIATE OBJECT AFTER KILLING ENEMIES SETTINGS ===========================
                for (int i = 0; i < instantiateObject.Length; i++)
                {
                    // Levels is indexed with currentLevel - 1, so currentLevel counts from 1;
                    // level 2 reads Levels[1].
                    if (instantiateAfter[i] == EnableAfter.AllEnemiesKilled)
                    {
                        if (gameManager.Levels[gameManager.currentLevel - 1].enemiesDefeated == gameManager.Levels[gameManager.currentLevel - 1].levelEnemies)
                        {
                            // Each copy is placed 0.1 above the enemy and activated, so the source
                            // object can be kept inactive.
                            GameObject newobj = Instantiate(instantiateObject[i].gameObject);
                            newobj.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                            newobj.SetActive(true);
                        }

                    }
                    else if (instantiateAfter[i] == EnableAfter.NumberOfEnemies)
                    {
                        // Example: with InstantiateAfter_NoKilled[i] = 3 the object spawns only on
                        // the kill that leaves the defeated count at exactly 3.
                        if (gameManager.Levels[gameManager.currentLevel - 1].enemiesDefeated == InstantiateAfter_NoKilled[i])
                        {
                            GameObject newobj = Instantiate(instantiateObject[i].gameObject);
                            newobj.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                            newobj.SetActive(true);
                        }
                    }
                    else if (instantiateAfter[i] == EnableAfter.ThisEnemyKilled)
                    {
                        GameObject newobj = Instantiate(instantiateObject[i].gameObject);
                        newobj.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                        newobj.SetActive(true);
                    }
                }


                //==== SET UNITY EVENTS HERE FOR SPECIFIC ENEMIES KILLED ======
                if (gameManager.Levels[gameManager.currentLevel - 1].enemiesDefeated == gameManager.Levels[gameManager.currentLevel - 1].levelEnemies)
                {
                    AllKilled.Invoke();
                }

                if (gameManager.Levels[gameManager.currentLevel - 1].enemiesDefeated == NoKilled)
                {
                    NoOfKilled.Invoke();
                }

                ThisKilled.Invoke();


            }

            rightforearm.GetComponent<BoxCollider>().enabled = false;
            rightforearm.GetComponent<HitCheck>().enabled = false;
            animator.SetBool("Dead", true);

            if (GetComponent<RunCirclesNavMesh>())
            {
                GetComponent<RunCirclesNavMesh>().enabled = false;
            }

            if (GetComponent<AICharacterControl>())
            {
                GetComponent<AICharacterControl>().enabled = false;
            }

            if (nma)
            {
                nma.speed = 0;
            }

            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }

            // This is this same component; disabling it stops FixedUpdate from driving a dead
            // enemy.
            if (GetComponent<EnemyAI_Alternate>())
            {
                GetComponent<EnemyAI_Alternate>().enabled = false;
            }

            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }

            if (nma)
            {
                nma.enabled = false;
            }




            // Hides only child sprites named radarSprite.
            spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {

                if (spriteRenderer.transform.name == "radarSprite")
                {
                    spriteRenderer.transform.gameObject.SetActive(false);
                }
            }

            // Deactivates the whole object after the death animation has had 5 seconds.
            Invoke("Disable", 5f);

        }
    }






    /// <summary>
    /// Called from the death animation; deals lethal damage without spawning blood.
    /// </summary>
    public void CallGetHitFromAnimator()
    {
        GetHit(1000, false);
    }




    public void Disable()
    {
        gameObject.SetActive(false);
    }




    /// <summary>
    /// Clicking this enemy's collider turns the player to face it.
    /// </summary>
    void OnMouseDown()
    {
        gameManager.player.transform.LookAt(transform);
    }


    void OnCollisionEnter(Collision col)
    {
    }
}
