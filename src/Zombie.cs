/*
 * Drives a zombie enemy. A state machine built in Start moves it between calm wandering (idle or
 * walk), pursuit (purs, then run) and attack. Update runs that machine, forces pursuit once a
 * chill timer expires, and feeds speed and a smoothed style value to the Animator. Sight and touch
 * helpers decide when the player is noticed, a coroutine steers the NavMeshAgent toward the player
 * while running, and animation events deal damage and end attacks. TakeHit applies head damage and
 * forces pursuit, and Die grants rewards and sinks the body. SetCharacteristics must come before
 * Start, because BuildFSM reads aggressiveness.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
public class Zombie : LivingEntity
{
    #region Zombie Characteristics
    //Values between 0 and 1
    private float resistance;
    private float damage;
    private float alertness;
    private float movement;
    private float aggressiveness;
    #endregion

    #region Behaviour Parameters
    [Header("Behaviour Parameters")]
    public float probabilityToGoIdle = 0.5f;
    public float maxIdleTime = 10f;
    public float maxDistanceForRandomPoint = 5f;
    public float probabilityOfStartPursue = 0.5f;

    /// <summary>
    /// The time at which idle may return to calm, set when idle is entered.
    /// </summary>
    private float nextCalmTime;

    public AnimationCurve walkSpeedCurve;

    public float maxTimeChilling = 30f;
    /// <summary>
    /// The absolute time after which Update forces pursuit once; until SetCharacteristics sets it,
    /// it is 0, so pursuit starts on the first Update.
    /// </summary>
    private float endChillTime;
    private bool endedChill;

    public AnimationCurve runSpeedCurve;

    /// <summary>
    /// An attack starts within 2 units, but the hit lands within 3, so a player who backs off up to
    /// 3 units before the animation event is still hit.
    /// </summary>
    public float attackDistanceThreshold = 2f;
    public float scratchDistanceThreshold = 3f;

    float myCollisionRadius;
    float targetCollisionRadius;

    public float spotDistance = 10f;
    public float feelDistance = 3f;
    public float spotAngleInDegrees = 30f;

    public float hearDistance = 20f;
    public float hearProbability = 0.2f;

    public float baseHealth = 100;
    public float baseDamage = 100;
    public float headDamageMultiplier = 2;
    #endregion

    #region Reward Parameters
    [Header("Reward Parameters")]
    public float probabilityOfDroppingCoin = 0.3f;
    public float probabilityOfDroppingAmmo = 0.1f;
    public int zombieXp = 50;
    public float headshotKillRewardMultiplier = 2f;
    #endregion

    #region Test Parameters
    [Header("Test Parameters")]
    public bool debugForThis = false;
    public bool drawSpotArea = false;
    public bool drawStateDestination = false;
    #endregion

    public float navMeshMovementMultiplier = 1f;
    public float pathRefreshRate = 0.25f;
    public float probOfHitAnimation = 0.2f;

    /// <summary>
    /// Value for the Animator's "Style" parameter: desiredStyle is the goal picked by ChangeStyle,
    /// currentStyle eases toward it, and desiredStyleRef is SmoothDamp's velocity state.
    /// </summary>
    private float desiredStyle = 0;
    float desiredStyleRef = 0;
    private float currentStyle = 0;

    float currentSpeed;
    Vector3 previousPosition;

    FSMsystem fsm;
    /// <summary>
    /// Cleared when the player dies; Any2Calm then sends the machine to calm, and UpdatePath's loop
    /// ends.
    /// </summary>
    bool hasTarget;

    /// <summary>
    /// Set by any head hit and not cleared anywhere here, so a later non-head kill still earns the
    /// headshot reward multiplier.
    /// </summary>
    bool killedByHeadshot = false;

    NavMeshAgent agent;
    Animator animator;
    Transform target;

    LivingEntity playerEntity;

    AudioSource audio;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();

        // Without a Player-tagged object, hasTarget stays false and target stays null, so Any2Calm
        // keeps returning the machine to calm.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            hasTarget = true;
            target = GameObject.FindGameObjectWithTag("Player").transform;
            playerEntity = target.GetComponent<LivingEntity>();
            playerEntity.OnDeath += OnTargetDeath;

            // Half the body collider's world-space width serves as this zombie's radius;
            // bodyCollider must be assigned before Awake.
            myCollisionRadius = bodyCollider.bounds.size.x / 2;
            // The player must carry a CapsuleCollider; both radii later keep UpdatePath's
            // destination just outside touching distance.
            targetCollisionRadius = target.GetComponent<CapsuleCollider>().radius;
        }
    }

    protected override void Start()
    {
        base.Start();
        BuildFSM();
        previousPosition = transform.position;
        // Starts the sound at a random point in its clip, so an AudioSource with a clip is
        // required.
        audio.time = UnityEngine.Random.value * audio.clip.length;
    }


    void Update()
    {
        if (!dead)
        {
            fsm.Run();

            // endedChill makes this forced pursuit happen only once per zombie.
            if (Time.time > endChillTime && !endedChill)
            {
                fsm.TransitionTo("purs");
                endedChill = true;
            }

            Vector3 m_Movement = transform.position - previousPosition;
            // Only horizontal motion counts: moving 0.05 units in a 0.02 s frame gives a Speed of
            // 2.5.
            m_Movement.y = 0;
            currentSpeed = m_Movement.magnitude / Time.deltaTime;
            previousPosition = transform.position;

            animator.SetFloat("Speed", currentSpeed);
        }

        // This also runs when dead; Die sets currentStyle to desiredStyle, so the death style is
        // applied without blending.
        if(currentStyle != desiredStyle)
        {
            currentStyle = Mathf.SmoothDamp(currentStyle, desiredStyle, ref desiredStyleRef, .05f);
            animator.SetFloat("Style", currentStyle);
        }
    }

    public void SetCharacteristics(float r, float d, float al, float m, float ag, float difficulty)
    {
        resistance = r;
        // Characteristics scale the base values: a d of 0.5 with baseDamage 100 deals 50 per hit,
        // an r of 0.5 gives 50 starting health, and an aggressiveness of 0.5 ends the chill after
        // 30·0.5+1 = 16 s.
        damage = d * baseDamage;
        alertness = al;
        movement = m;
        aggressiveness = ag;

        //So there is a chance even fully aggressive zombies would chill
        endChillTime = Time.time + maxTimeChilling * (1 - aggressiveness) + 1;

        //Based on characteristics set parameters
        startingHealth = baseHealth * resistance;
        // These multiply the current values, so calling this method twice compounds the reduction.
        spotDistance *= alertness;
        feelDistance *= alertness;

        //Arrange difficulty level related details

        zombieXp = Mathf.RoundToInt(zombieXp * difficulty);
        // A difficulty of 1.5 turns 50 xp into 75 and a 0.3 coin chance into 0.45.
        probabilityOfDroppingCoin *= difficulty;
        probabilityOfDroppingAmmo *= difficulty;
    }

    public Collider bodyCollider;
    public Collider headCollider;
    public SkinnedMeshRenderer bodyRenderer;
    public SkinnedMeshRenderer headRenderer;

    public void SetSkin(Mesh body, Mesh head)
    {
        bodyRenderer.sharedMesh = body;
        headRenderer.sharedMesh = head;
    }


    /// <summary>
    /// Random.value can return exactly 1, so passing allow1 as false turns an exact 1 into 0.99.
    /// </summary>
    void ChangeStyle(float maxValue, bool allow1 = true)
    {
        desiredStyle =  UnityEngine.Random.value * maxValue;
        if (!allow1 && desiredStyle == 1)
            desiredStyle = 0.99f;
    }

    void ChangeStyle(int maxValue)
    {
        // Integer Random.Range excludes the maximum, so ChangeStyle(4) picks 0, 1, 2 or 3.
        desiredStyle = UnityEngine.Random.Range(0, maxValue);
    }

    void OnTargetDeath()
    {
        hasTarget = false;
    }

    #region FSM Preparation and Functions
    void BuildFSM()
    {
        //Create fsm and define some names for readable code
        fsm = new FSMsystem();
        fsm.debug = debugForThis;

        //Create state classes
        FSMstate calmState = new FSMstate("calm", CalmEnter, CalmExecute, null);
        // These names are the strings used by TransitionTo(string) and by the currentState
        // comparisons in this class, so renaming a state means editing those as well.
        FSMstate idleState = new FSMstate("idle", IdleEnter, null, null);
        FSMstate walkState = new FSMstate("walk", WalkEnter, null, null);
        FSMstate pursState = new FSMstate("purs", PursueEnter, null, null);
        FSMstate runState = new FSMstate("run", RunEnter, null, null);
        FSMstate attaState = new FSMstate("atta", AttackEnter, null, null);

        //Add states to fsm
        fsm.AddState(calmState);
        fsm.AddState(idleState);
        fsm.AddState(walkState);
        fsm.AddState(pursState);
        fsm.AddState(runState);
        fsm.AddState(attaState);

        // With an aggressiveness of 0.7, about 70% of zombies start pursuing immediately.
        fsm.initialState = Random.value < aggressiveness ? pursState : calmState;

        //Start Transitions

        fsm.AddTransition(new FSMtransition(idleState, calmState, Idle2Calm));
        fsm.AddTransition(new FSMtransition(walkState, calmState, Walk2Calm));

        // Both calm substates switch to pursuit as soon as the player is seen or felt.
        fsm.AddTransition(new FSMtransition(idleState, pursState, Calm2Purs));
        fsm.AddTransition(new FSMtransition(walkState, pursState, Calm2Purs));

        // As an any-state transition, this is tested first on every Run and overrides all others
        // once the target is gone.
        fsm.AddTransition(new FSMtransition(calmState, Any2Calm));

        // purs only starts the path coroutine; the next Run moves straight to run, which sets the
        // running speed.
        fsm.AddTransition(new FSMtransition(pursState, runState, True));

        // No transition leaves atta; AttackExit, an animation event, returns to run.
        fsm.AddTransition(new FSMtransition(runState, attaState, Run2Atta));

        //End Transitions
    }

    void CalmEnter()
    {
        // The string form is needed because UpdatePath is started by name, and a coroutine started
        // by string can only be stopped by string.
        StopCoroutine("UpdatePath");
        animator.SetBool("PlayerSpotted", false);
        // Any float from 0 to 3 can be picked as the calm style.
        ChangeStyle(3f);
    }

    void IdleEnter()
    {
        // A speed of 0 holds the agent in place while the idle timer runs.
        agent.speed = 0;

        float idleTime = UnityEngine.Random.Range(0f, maxIdleTime);
        nextCalmTime = Time.time + idleTime;
    }

    void WalkEnter()
    {
        // movement (0 to 1) is looked up on the curve, so the curve's shape sets the walk speed
        // for each characteristic value.
        float speed = walkSpeedCurve.Evaluate(movement);
        agent.speed = speed * navMeshMovementMultiplier;
        animator.SetFloat("Speed", speed);

        // Picks a point within maxDistanceForRandomPoint on the horizontal plane, then snaps it to
        // the nearest NavMesh position within that same distance.
        Vector2 direction = UnityEngine.Random.insideUnitCircle;
        Vector3 destination = transform.position + new Vector3(direction.x, 0, direction.y) * maxDistanceForRandomPoint;

        UnityEngine.AI.NavMeshHit navMeshHit;
        UnityEngine.AI.NavMesh.SamplePosition(destination, out navMeshHit, maxDistanceForRandomPoint, UnityEngine.AI.NavMesh.AllAreas);
        destination = navMeshHit.position;


        agent.SetDestination(destination);
    }

    void PursueEnter()
    {
        // Runs until the target dies or CalmEnter or Die stops it, and it only moves the agent
        // while the state is run.
        StartCoroutine("UpdatePath");
        animator.SetBool("PlayerSpotted", true);
    }

    void RunEnter()
    {
        float speed = runSpeedCurve.Evaluate(movement);
        agent.speed = speed * navMeshMovementMultiplier;
        animator.SetFloat("Speed", speed);
    }

    void AttackEnter()
    {
        //navmesh agent needs disabling
        agent.enabled = false;

        // Passing allow1 as false keeps the attack style below 1.
        ChangeStyle(1f, false);
        animator.SetBool("PlayerInRange", true);
    }

    void AttackMiddle()
    {
        //anim event
        if (PlayerInScratchRange())
        {
            Vector3 forceDir = playerEntity.transform.position - transform.position;
            // Places the hit on the player's capsule surface on the side facing the zombie; the
            // unnormalized offset is passed as the hit direction.
            Vector3 impactPoint = playerEntity.transform.position - forceDir.normalized * targetCollisionRadius;
            playerEntity.TakeHit(damage, impactPoint, forceDir);
        }
    }

    void AttackExit()
    {
        // Re-enables the agent disabled in AttackEnter; UpdatePath is still running and steers
        // again once the state is run.
        agent.enabled = true;
        animator.SetBool("PlayerInRange", false);
        fsm.TransitionTo("run");
    }

    //Predicates
    bool Idle2Calm()
    {
        return Time.time > nextCalmTime;
    }

    bool Walk2Calm()
    {
        return Utils.NavMeshAgentArrived(agent);
    }

    bool Calm2Purs()
    {
        return PlayerSpotted();
    }

    bool Run2Atta()
    {
        // A dead player is not attacked, even in range.
        return PlayerInAttackRange() && !playerEntity.dead;
    }

    bool Any2Calm()
    {
        return !hasTarget;
    }

    bool True()
    {
        return true;
    }

    void CalmExecute()
    {
        if(Random.value < probabilityToGoIdle)
        {
            fsm.TransitionTo("idle");
        }
        else
        {
            fsm.TransitionTo("walk");
        }
    }
    #endregion

    /// <summary>
    /// A param of "head" multiplies damage (by 2 by default) before the base class applies it;
    /// param itself is not passed on.
    /// </summary>
    public override void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection, string param = "")
    {
        if (param == "head")
        {
            damage *= headDamageMultiplier;
            killedByHeadshot = true;
        }
        
        base.TakeHit(damage, hitPoint, hitDirection);

        // dead is read after base.TakeHit, so this runs only on a fatal head hit.
        if (dead && param == "head")
        {
            DieByHeadshot(hitPoint);
        }

        //Play blood
        GameObject spawnedObj = CFX_SpawnSystem.GetNextObject(EffectManager.instance.hitBlood);
        // Blood spawns on every hit, fatal or not, and is pointed upward from the hit point.
        spawnedObj.transform.position = hitPoint;
        spawnedObj.transform.LookAt(hitPoint + Vector3.up); //Just Make particles look up

        if (dead)//no need to continue
            return;

        //Make zombie hit react
        if (Random.value < probOfHitAnimation)
        {
            // Hit reactions happen with probability probOfHitAnimation, 0.2 by default.
            ChangeStyle(1f);
            animator.SetTrigger("TakeDamage");
            agent.enabled = false;
            agent.enabled = true;
        }
        
        

        // Any state other than purs, including run and atta, switches to purs, and the next Run
        // moves on to run.
        if (currentState != "purs")
            fsm.TransitionTo("purs");
    }

    protected override void Die()
    {
        base.Die();

        // The agent is turned off and coroutines stopped first so nothing moves the body;
        // ChangeStyle(4) picks one of four integer styles, applied at once; rewards are granted
        // before Sink's 10 s wait.
        agent.enabled = false;
        StopAllCoroutines();
        ChangeStyle(4);
        currentStyle = desiredStyle;

        animator.SetBool("Dead", true);
        animator.SetFloat("Style", currentStyle);
        // Both colliders are turned off, so later shots no longer hit the corpse.
        headCollider.enabled = bodyCollider.enabled = false;

        audio.Stop();

        ProcessRewards();

        StartCoroutine("Sink");
    }

    void DieByHeadshot(Vector3 hitPoint)
    {
        headRenderer.transform.gameObject.SetActive(false);

        GameObject spawnedObj = CFX_SpawnSystem.GetNextObject(EffectManager.instance.bloodMeat);
        spawnedObj.transform.position = hitPoint;
        spawnedObj.transform.LookAt(hitPoint + Vector3.up); //Just Make particles look up
    }

    void ProcessRewards()
    {
        // The coin is rolled first and ammo only if that roll fails, so at most one item drops; on
        // a headshot with a multiplier of 2, a 0.3 coin chance becomes 0.6.
        float rewardMultiplier = killedByHeadshot ? headshotKillRewardMultiplier : 1;

        if (Random.value <= probabilityOfDroppingCoin * rewardMultiplier)
        {
            Instantiate(CoinManager.instance.coinPrefab, transform.position, Quaternion.identity);
        }
        else if(Random.value <= probabilityOfDroppingAmmo * rewardMultiplier)
        {
            Instantiate(CoinManager.instance.ammoPrefab, transform.position, Quaternion.identity);
        }

        // On a headshot kill, 50 xp becomes 100.
        RankManager.instance.AddXP(Mathf.RoundToInt(zombieXp * rewardMultiplier));
    }

    #region Helper Functions

        /// <summary>
        /// Used as the centre for the feel and hear distances.
        /// </summary>
        Vector3 CenterPosition { get { return bodyCollider.transform.position; } }
        Vector3 HeadPosition { get { return headCollider.transform.position; } }

        bool PointInSight(Vector3 p)
    {
        Vector3 dirToP = p - HeadPosition;
        float vAngle;
        // The angle between forward and the direction to p, measured from the head; a zero-length
        // direction gives NaN, and the test then fails.
        vAngle = Mathf.Acos(Vector3.Dot(transform.forward, dirToP) / dirToP.magnitude) * Mathf.Rad2Deg;

        // spotAngleInDegrees is a half-angle, so 30 gives a 60° cone out to spotDistance.
        return vAngle <= spotAngleInDegrees && dirToP.magnitude <= spotDistance;
    }

    bool PointWithinFeelDistance(Vector3 p)
    {
        float sqrMagDist = (p - CenterPosition).sqrMagnitude;

        // Compares squared distances to skip a square root: a feelDistance of 3 means within 9
        // squared units.
        return sqrMagDist <= Mathf.Pow(feelDistance,2);
    }

    bool PointWithinHearDistance(Vector3 p)
    {
        float sqrMagDist = (p - CenterPosition).sqrMagnitude;

        return sqrMagDist <= Mathf.Pow(hearDistance, 2);
    }

    bool PlayerHeard()
    {
        bool isInHearingRange = PointWithinHearDistance(target.position);

        //Hearing does not alert the zombie
        return false;
    }

    bool PlayerSpotted()
    {
        // Evaluated left to right, stopping at the first true test.
        return PointInSight(target.position) || PointWithinFeelDistance(target.position) || PlayerHeard();
    }

    bool PlayerInAttackRange()
    {
        // Measured from the transform's pivot, not the collider centre, and strictly below the
        // threshold.
        float sqrDist = (target.position - transform.position).sqrMagnitude;
        return sqrDist < Mathf.Pow(attackDistanceThreshold, 2); 
    }

    bool PlayerInScratchRange()
    {
        float sqrDist = (target.position - transform.position).sqrMagnitude;
        return sqrDist < Mathf.Pow(scratchDistanceThreshold, 2);
    }

    string currentState
    {
        get
        {
            return fsm.CurrentState;
        }
    }

    IEnumerator Sink()
    {
        // After a 10 s wait, the body sinks 1 unit at 0.05 units per second, taking 20 s, and is
        // then destroyed.
        float sinkDistance = 1f;
        float sinkSpeed = .05f;
        float waitToSinkTime = 10f;
        
        yield return new WaitForSeconds(waitToSinkTime);
        
        float sinkAmount = 0f;
        while(sinkAmount < sinkDistance)
        {
            transform.Translate(Vector3.down * sinkSpeed * Time.deltaTime);
            sinkAmount += sinkSpeed * Time.deltaTime;
            yield return null;
        }

        Destroy(gameObject);

    }

    IEnumerator UpdatePath()
    {
        // Loops every pathRefreshRate seconds while the player lives; in states other than run it
        // only waits.
        while (hasTarget)
        {
            if (currentState == "run")
            {
                Vector3 dirToTarget = (target.position - transform.position).normalized;
                // Stops short by both radii: radii of 0.4 and 0.5 put the destination 0.9 units
                // before the player's position.
                Vector3 targetPosition = target.position - dirToTarget * (myCollisionRadius + targetCollisionRadius);

                // Skips SetDestination while the agent is disabled, during attacks or after death.
                if(!dead && agent.enabled)
                    agent.SetDestination(targetPosition);
            }
            yield return new WaitForSeconds(pathRefreshRate);
        }
    }

    void Print(string s)
    {
        if (debugForThis)
            Debug.Log(s);
    }

    #endregion

    #region Gizmos
    void OnDrawGizmos()
    {
        if (drawSpotArea)
        {
            //Look area gizmo
            Gizmos.color = Color.cyan;
            Vector3 p = HeadPosition;
            Vector3 up, down, left, right;
            // These rotate forward by ±spotAngleInDegrees about the up and right axes to outline
            // the edges of the sight cone; the sphere shows feelDistance.
            up = Quaternion.AngleAxis(spotAngleInDegrees, transform.up) * transform.forward;
            down = Quaternion.AngleAxis(-spotAngleInDegrees, transform.up) * transform.forward;
            left = Quaternion.AngleAxis(spotAngleInDegrees, transform.right) * transform.forward;
            right = Quaternion.AngleAxis(-spotAngleInDegrees, transform.right) * transform.forward;



            Gizmos.DrawLine(p, p + transform.forward * spotDistance);
            Gizmos.DrawLine(p, p + up * spotDistance);
            Gizmos.DrawLine(p, p + down * spotDistance);
            Gizmos.DrawLine(p, p + left * spotDistance);
            Gizmos.DrawLine(p, p + right * spotDistance);

            Gizmos.DrawWireSphere(p, feelDistance);
        }

        // Only in play mode, since the state machine and the agent's destination exist once Start
        // has run.
        if(drawStateDestination && Application.isPlaying)
        {
            if(currentState == "walk" || currentState == "purs")
            {
                Gizmos.color = currentState == "walk" ? Color.green : Color.red;
                Gizmos.DrawWireSphere(agent.destination, .5f);
                Gizmos.DrawLine(CenterPosition, agent.destination);
            }
        }
    }
    #endregion
}
