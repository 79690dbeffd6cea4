/*
 * Zombie enemy built on LivingEntity. It moves between idle, wandering, chasing and attacking
 * states on a NavMeshAgent and drives the Animator's Speed, Style, PlayerSpotted, PlayerInRange
 * and Dead parameters. Awake finds the Player-tagged object and subscribes to its death. Start
 * picks chasing or calm at random, and Update advances the state and watches for the player. While
 * chasing, the UpdatePath coroutine moves the agent's goal four times a second; BeginAttack,
 * MiddleAttack and EndAttack enter, resolve and leave an attack. Death disables the agent and
 * colliders, may drop a coin, grants experience and sinks the body before destroying it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
public class Zombie_old : LivingEntity
{


    #region Class variables

    public enum State { Idle, Walk, Chase, Attack, Dead }
    private State currentState;


    public bool debugForThis = false;
    private NavMeshAgent agent;
    private Animator animator;
    private Transform target;
    private LivingEntity playerEntity;
    private bool hasTarget;
    public Collider bodyCollider;
    public Collider headCollider;
    public GameObject head;

    [Header("Idle/Walk values")]
    public float maxIdleTime = 10f;
    public float probabilityToGoIdle = 0.5f;
    private float nextWalkTime;
    public float maxDistanceForRandomPoint = 5f;
    public bool drawSpotArea;
    public float navMeshMovementMultiplier = 0.5f;

    [Header("Detection values")]
    public float spotDistance = 10f;
    public float feelDistance = 3f;
    public float spotAngleInDegrees = 30f;
    public float hearDistance = 20f;
    public float hearProbability = 0.2f;
    private float checkRefreshTime = 0.25f;
    
    [Header("Attack settings")]
    public float attackDistanceThreshold = 2f;
    public float scratchDistanceThreshold = 3f;
    public float probabilityOfStartAggressive = 0.3f;
    float nextAttackTime;
    float timeBetweenAttacks = 1f;
    private float myCollisionRadius;
    private float targetCollisionRadius;
    /// <summary>
    /// When a target exists, SetCharacteristics replaces this default.
    /// </summary>
    private float damage = 10;
    private int zombieXp = 10;
    public float probOfHitAnimation = 0.2f;

    [Header("Speed probabilities")]
    public AnimationCurve calmSpeedProbability;
    public AnimationCurve aggressiveSpeedProbability;
    /// <summary>
    /// Speed is measured from frame-to-frame displacement rather than from the agent's velocity.
    /// </summary>
    private Vector3 previousPosition;
    private float currentSpeed;

    [Header("Misc")]
    private float desiredStyle;
    private float currentStyle;

    /// <summary>
    /// SmoothDamp's velocity term, which must persist between frames for the Style value to ease
    /// smoothly.
    /// </summary>
    private float desiredStyleRef;

    // Skins
    public SkinnedMeshRenderer bodyRenderer;
    public SkinnedMeshRenderer headRenderer;

    // Coins
    public float probabilityOfDroppingCoin = 0.1f;
    #endregion

    #region Unity callback functions
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        

        // Without a Player-tagged object, hasTarget stays false and target null, so Update skips
        // sighting and UpdatePath exits at once.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            hasTarget = true;
            target = GameObject.FindGameObjectWithTag("Player").transform;
            playerEntity = target.GetComponent<LivingEntity>();
            // The subscription lets OnTargetDeath end the chase when the player dies.
            playerEntity.OnDeath += OnTargetDeath;
            // These radii pad the attack range and the chase destination, so distances work
            // between surfaces rather than centres.
            myCollisionRadius = bodyCollider.bounds.size.x;
            targetCollisionRadius = target.GetComponent<CapsuleCollider>().radius;
        }
    }

    protected override void Start()
    {
        base.Start();
        // With probabilityOfStartAggressive 0.3, about three zombies in ten start out chasing.
        if (Random.value < probabilityOfStartAggressive)
        {
            TransitionToChasing();
        } else
        {
            TransitionToCalm();
        }
        // Seeding here makes the first frame measure speed from the spawn point rather than from
        // the origin.
        previousPosition = transform.position;

    }

    void Update()
    {
        if(currentState == State.Idle)
        {
            if (Time.time > nextWalkTime)
            {
                // After the random idle wait, this rolls again between idle and walking.
                TransitionToCalm();
            }
        } else if (currentState == State.Walk)
        {
            if (Utils.NavMeshAgentArrived(agent))
                TransitionToCalm();
            
        }else if (currentState == State.Chase)
        {
            // BeginAttack switches the state to Attack, so this fires once; no Update branch
            // leaves Attack, which stays until EndAttack restores Chase.
            if (target != null && PlayerInAttackRange() && !playerEntity.dead)
            {
                BeginAttack();
            }
        }else if (currentState == State.Dead)
        {
            
        }

        // Only the calm states look for the player; Chase, Attack and Dead are left alone.
        if ((currentState == State.Idle || currentState == State.Walk) && target != null)
        {
            if (PlayerSeen())
            {
                TransitionToChasing();
            }
        }

        if (!dead)
        {
            Vector3 walkingVector = (transform.position - previousPosition);
            walkingVector.y = 0;
            // Horizontal units per second: 0.05 units in a 0.02 s frame gives 2.5, and vertical
            // motion is ignored.
            currentSpeed = walkingVector.magnitude / Time.deltaTime;
            previousPosition = transform.position;
            animator.SetFloat("Speed", currentSpeed);
        }

        
        if (currentStyle!= desiredStyle)
        {
            // This eases currentStyle toward desiredStyle over about 0.05 s.
            currentStyle = Mathf.SmoothDamp(currentStyle, desiredStyle, ref desiredStyleRef, 0.05f);
            animator.SetFloat("Style", currentStyle);
        }
    }

    void FixedUpdate()
    {
    }

    #endregion


    #region External events
    void OnPlayerShoot()
    {
        // Hearing is measured from the player's position, and only a hearProbability share of
        // heard shots starts a chase: 0.2 means about one in five.
        if (!dead && PlayerHeard(target.position))
        {
            if (Random.value < hearProbability)
            {
                TransitionToChasing();
            }
        }
    }
    #endregion

    #region Transition functions
    void TransitionToIdle()
    {
        CalmTransitionCommonActions();
        currentState = State.Idle;
        // A zero speed holds the zombie in place while idle, and any earlier destination stays
        // set.
        agent.speed = 0;
        float time = Random.Range(0, maxIdleTime);
        nextWalkTime = Time.time + time;
        if (debugForThis)
        {
            Debug.Log("State: Idle " + time);
        }
    }

    void TransitionToWalk()
    {
        CalmTransitionCommonActions();
        currentState = State.Walk;
        // The curve maps a uniform random value to a speed, so its shape sets how often each speed
        // occurs.
        float speed = calmSpeedProbability.Evaluate(Random.value);
        agent.speed = speed;
        Vector2 directionRandomPoint = Random.insideUnitCircle;
        Vector3 randomPoint = transform.position + new Vector3(directionRandomPoint.x, 0, directionRandomPoint.y) * maxDistanceForRandomPoint;
        NavMeshHit hit;
        // Snaps the random point, taken from a disc of radius maxDistanceForRandomPoint, to the
        // nearest NavMesh position within that same distance.
        NavMesh.SamplePosition(randomPoint, out hit, maxDistanceForRandomPoint, NavMesh.AllAreas);

        randomPoint = hit.position;
        agent.SetDestination(randomPoint);
        if (debugForThis)
        {
            Debug.Log("State: Walk speed " + speed);
        }
    }

    void CalmTransitionCommonActions()
    {
        // Stopping by name matches the string passed to StartCoroutine in TransitionToChasing;
        // Unity stops a coroutine started by string only through its name.
        StopCoroutine("UpdatePath");
        animator.SetBool("PlayerSpotted", false);
        // Calm styles fall anywhere from 0 to 3.
        ChangeStyle(3f);
    }

    void TransitionToCalm()
    {
        // With probabilityToGoIdle 0.5, idle and walking are equally likely.
        if(Random.value < probabilityToGoIdle)
        {
            TransitionToIdle();
        } else
        {
            TransitionToWalk();
        }
    }

    void TransitionToChasing()
    {
        if(debugForThis)
            Debug.Log("SPOTTED!!");

        currentState = State.Chase;
        StartCoroutine("UpdatePath");
        animator.SetBool("PlayerSpotted", true);
        float speed = aggressiveSpeedProbability.Evaluate(Random.value);
        // The rolled speed goes straight to the animator, and the agent moves at
        // navMeshMovementMultiplier times it: 4 × 0.5 = 2 units per second. While the zombie is
        // alive, Update overwrites Speed with the measured value on the next frame.
        animator.SetFloat("Speed", speed);
        agent.speed = speed * navMeshMovementMultiplier;
        if(debugForThis)
        Debug.Log("State: Chase speed " + speed);
    }
    #endregion

    #region Style functions
    /// <summary>
    /// Gives a uniform value from 0 to maxValue; when allow1 is false, an exact 1 becomes 0.99.
    /// </summary>
    void ChangeStyle(float maxValue, bool allow1 = true)
    {
        desiredStyle = Random.value * maxValue;
        if (!allow1 && desiredStyle == 1)
            desiredStyle = 0.99f;
    }
    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so ChangeStyle(4) yields 0, 1, 2 or 3.
    /// </summary>
    void ChangeStyle(int maxValue)
    {
        desiredStyle = Random.Range(0, maxValue);
    }
    #endregion

    #region Define Zombie
    // Everything that is needed for an spawner to define a zombie
    public void SetCharacteristics(float moveSpeed, int hitsToKillPlayer, float enemyHealth)
    {
        agent.speed = moveSpeed;
        if (hasTarget)
        {
            // Rounding up means the player dies in at most hitsToKillPlayer hits: 100 health over
            // 3 hits gives 34 damage.
            damage = Mathf.Ceil (playerEntity.startingHealth / hitsToKillPlayer);
        }
        // LivingEntity.Start copies startingHealth into health only once, so this must run before
        // Start to change the zombie's health.
        startingHealth = enemyHealth;
    }
    #endregion

    #region Take hit & death
    public override void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection, string param = "")
    {
        // hitPoint is where the bullet impacted the zombie model in the body
        // That would be an appropiate place to spawn particles
        // If the param is head we could know to only allow killing by headshot, or instatiate meat instead of blood
        

        base.TakeHit (damage, hitPoint, hitDirection, string.Empty);

        GameObject spurt = CFX_SpawnSystem.GetNextObject(EffectManager.instance.hitBlood);
        // A head hit hides the head, spawns a meat effect and kills at once, whatever health
        // remains.
        if (param == "head")
        {

            head.SetActive(false);


            GameObject meatSpurt = CFX_SpawnSystem.GetNextObject(EffectManager.instance.bloodMeat);
            meatSpurt.transform.position = hitPoint;
            meatSpurt.transform.LookAt(hitPoint + Vector3.up);

            DieByHeadshot();
        }
        spurt.transform.position = hitPoint;
        spurt.transform.LookAt(hitPoint + Vector3.up);

        if (dead)
            return; // Because when we play an animation the raycast might hit the collider again

        if(Random.value < probOfHitAnimation)
        {
            ChangeStyle(1f);
            animator.SetTrigger("TakeDamage");
            agent.enabled = false;
            agent.enabled = true;
        }

        if (currentState != State.Chase)
        {
            // Any hit the zombie survives turns it toward the player.
            TransitionToChasing();
        }
    }

    void DieByHeadshot()
    {
        RankManager.instance.AddXP(zombieXp);
        Die();
    }


    protected override void Die()
    {
        base.Die();
        agent.enabled = false;
        currentState = State.Dead;
        // Stops UpdatePath and any other running coroutine before Sink starts.
        StopAllCoroutines();
        ChangeStyle(4);
        animator.SetBool("Dead", true);

        // Check if should drop coin
        if (Random.value <= probabilityOfDroppingCoin)
            Instantiate(CoinManager.instance.coinPrefab, transform.position, Quaternion.identity);

        

        RankManager.instance.AddXP(zombieXp);
        

        // With its colliders off, later shots pass through the corpse.
        headCollider.enabled = bodyCollider.enabled = false;

        StartCoroutine("Sink");

        
    }

    void OnTargetDeath()
    {
        // UpdatePath's loop ends on its next pass because hasTarget is false, and the old
        // nextWalkTime lets Update roll a calm state once it has passed.
        hasTarget = false;
        currentState = State.Idle;
    }
    #endregion Take Hit & Death functions

    #region Detection functions
    Vector3 CenterPosition
    {
        get
        {
            // Roughly the body centre, one unit above the pivot; the gizmo lines start here.
            return transform.position + Vector3.up;
        }
    }
    Vector3 HeadPosition
    {
        get
        {
            // Eye point 1.7 units above the pivot; sight angle and distance are measured from
            // here.
            return transform.position + Vector3.up * 1.7f;
        }
    }
    bool PointInSight (Vector3 p)
    {
        Vector3 pointV = p - HeadPosition;
        // The angle between facing and the direction to p comes from the dot product over its
        // length; a point 45° off-axis fails the default 30° cone. A point exactly at the head
        // gives a zero length and a NaN angle, so it is never seen.
        float angle = Mathf.Acos(Vector3.Dot(transform.forward, pointV) / pointV.magnitude) * Mathf.Rad2Deg;
        if (angle <= spotAngleInDegrees)
        {
            // Same angle && less spot distance
            if (pointV.magnitude <= spotDistance)
            {
                    return true;
                
            }
            
        }
        
        return false;
    }
    bool PointWithinFeelDistance(Vector3 p)
    {
        // The squared comparison avoids a square root. Feeling ignores facing, so a player behind
        // the zombie but within feelDistance is still noticed.
        return (p - transform.position).sqrMagnitude <= Mathf.Pow(feelDistance, 2);
    }
    bool PlayerHeard(Vector3 p)
    {
        return (p - transform.position).sqrMagnitude <=  Mathf.Pow(hearDistance, 2);
    }

    bool PlayerSeen()
    {
        return PointInSight(target.position) || PointWithinFeelDistance(target.position);
    }






    bool PlayerInAttackRange(bool scratch = false)
    {
        

        
        float sqrDistance = (target.position - transform.position).sqrMagnitude;
        
            // Scratch uses the wider 3-unit threshold to decide whether a swing lands; the 2-unit
            // one decides whether to start it.
            float threshold = scratch ? scratchDistanceThreshold : attackDistanceThreshold;

            // The threshold is padded by both collision radii: 2 + 0.5 + 0.5 gives a 3-unit range,
            // compared squared against 9.
            if (sqrDistance < Mathf.Pow(threshold + myCollisionRadius + targetCollisionRadius, 2))
        {
            if (debugForThis)
            {
                Debug.Log("Player in attack range");
            }
            return true;
        }
        if (debugForThis)
        {
            Debug.Log("Player NOT in attack range");
        }
        return false;

        
    }





    #endregion

    #region Coroutines
    IEnumerator UpdatePath()
    {
        float refreshRate = .25f;

        // Four refreshes a second; the loop ends once the target is gone.
        while (hasTarget)
        {
            if(currentState == State.Chase)
            {
                
                
                    Vector3 dirToTarget = (target.position - transform.position).normalized;
                    // Aims short of the player by both radii, so the agent stops at contact
                    // distance instead of pushing toward the player's centre.
                    Vector3 targetPosition = target.position - dirToTarget * (myCollisionRadius + targetCollisionRadius);

                    // The agent is off during an attack and after death, so the destination is not
                    // set then.
                    if (!dead && agent.enabled)
                    {
                        agent.SetDestination(targetPosition);
                    }
                
            }
            yield return new WaitForSeconds(refreshRate);
        }
        
    }

    /// <summary>
    /// Time-driven attack: percent grows by 1.3 per second, so one pass takes about 0.77 s, and
    /// damage is tried once when percent reaches 0.4, about 0.31 s in. It ends with the state still
    /// Attack and the agent disabled.
    /// </summary>
    IEnumerator Attack()
    {
        currentState = State.Attack;
        agent.enabled = false;

        ChangeStyle(1f);
        animator.SetBool("PlayerInRange", true);

        float percent = 0;
        float attackSpeed = 1.3f;

        bool hasTriedApplyingDamage = false;

        while(percent <= 1)
        {

            

            if (percent >= 0.4f && !hasTriedApplyingDamage)
            {
                hasTriedApplyingDamage = true;
                if (PlayerInAttackRange(true))
                {
                    Vector3 dirToTarget = (playerEntity.transform.position - transform.position);
                    // The hit point lies on the player's surface facing the zombie, one target
                    // radius back from the player's centre.
                    Vector3 hitPoint = playerEntity.transform.position - dirToTarget.normalized * targetCollisionRadius;

                    playerEntity.TakeHit(damage, hitPoint, dirToTarget, string.Empty);

                    Debug.Log("Player HIT");

                    

                } else
                {
                    if (debugForThis)
                    {
                        Debug.Log("Player missed");
                    }
                }
            }

            percent += Time.deltaTime * attackSpeed;
            yield return null;
        }

        

        
    }

    public void BeginAttack()
    {
        currentState = State.Attack;
        // The agent is disabled so the zombie stands still during the swing; EndAttack re-enables
        // it.
        agent.enabled = false;

        // The float overload applies here, picking a style from 0 to just below 1.
        ChangeStyle(1, false);
        animator.SetBool("PlayerInRange", true);
    }

    public void MiddleAttack()
    {
        // The wider scratch range lets a player who stepped back a little since BeginAttack still
        // be hit.
        if (PlayerInAttackRange(true))
        {
            Vector3 dirToTarget = (playerEntity.transform.position - transform.position);
            Vector3 hitPoint = playerEntity.transform.position - dirToTarget.normalized * targetCollisionRadius;

            playerEntity.TakeHit(damage, hitPoint, dirToTarget, string.Empty);



            
        }
    }

    public void EndAttack()
    {
        
        // UpdatePath keeps running through the attack and resumes setting destinations now that
        // the agent is enabled again.
        currentState = State.Chase;
        agent.enabled = true;
        animator.SetBool("PlayerInRange", false);
    }

    IEnumerator Sink()
    {
        float sinkDistance = 1;
        float sinkSpeed = 0.05f;
        float waitToSinkTime = 10;

        // The body stays for 10 seconds, then sinks 1 unit at 0.05 units per second, about 20
        // seconds, before the object is destroyed.
        yield return new WaitForSeconds(waitToSinkTime);

        float sinkAmount = 0;
        while(sinkAmount < sinkDistance)
        {
            transform.Translate(Vector3.down * sinkSpeed *Time.deltaTime);
            sinkAmount += sinkSpeed * Time.deltaTime;
            yield return null;
        }

        Destroy(gameObject);
    }
    #endregion

    // Skin
    public void SetSkin(Mesh body, Mesh head)
    {
        bodyRenderer.sharedMesh = body;
        headRenderer.sharedMesh = head;
    }

    #region Debug drawing
    void OnDrawGizmos()
    {
        if (drawSpotArea)
        {
            Gizmos.color = Color.cyan;
            

            // Spot area drawing

            Vector3 headPosition = HeadPosition;
            // The four edges of the sight cone, turned by spotAngleInDegrees left, right, up and
            // down about the zombie's own axes.
            Vector3 maxSpotLeft = Quaternion.AngleAxis(spotAngleInDegrees, transform.up) * transform.forward;
            Vector3 maxSpotRight = Quaternion.AngleAxis(-spotAngleInDegrees, transform.up) * transform.forward;
            Vector3 maxSpotUp = Quaternion.AngleAxis(spotAngleInDegrees, transform.right) * transform.forward;
            Vector3 maxSpotDown = Quaternion.AngleAxis(-spotAngleInDegrees, transform.right) * transform.forward;

            Gizmos.DrawLine(headPosition, headPosition + transform.forward * spotDistance);
            Gizmos.DrawLine(headPosition, headPosition + maxSpotLeft * spotDistance);
            Gizmos.DrawLine(headPosition, headPosition + maxSpotRight * spotDistance);
            Gizmos.DrawLine(headPosition, headPosition + maxSpotUp * spotDistance);
            Gizmos.DrawLine(headPosition, headPosition + maxSpotDown * spotDistance);

            Gizmos.DrawWireSphere(headPosition, feelDistance);
        }

        if (currentState == State.Walk || currentState == State.Chase)
        {
            Gizmos.color = currentState == State.Walk ? Color.green : Color.red;
            // Marks the agent's destination, green while wandering and red while chasing.
            Gizmos.DrawWireSphere(agent.destination, 0.5f);
            Gizmos.DrawLine(CenterPosition, agent.destination);
        }

        

    }
    #endregion

}
