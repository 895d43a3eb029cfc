/*
 * Drives one enemy through a decision loop that runs once a second. While inactive it patrols
 * waypoints and wakes when it sees the player or is very close. While active it chases until
 * within attackDistance, then claims a cover point from EnemiesCoverPointsManager and switches
 * between firing and hiding while EnemyAttack reloads. Update turns the NavMeshAgent off whenever
 * WeaponBehavior.actionOn is set. Waking and dying start activateNeighbours, which sends GotActive
 * to nearby layer-9 enemies. UpdateTransform stores the spawn pose, and UpdateRespawn restores it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (UnityEngine.NavMeshAgent))]
public class EnemyAI : MonoBehaviour
{
    // settings
    [SerializeField] private bool isActive;
    /// <summary>
    /// Set by Die and cleared by SetUpRespawn; while true, UpdateAI skips both the active and the
    /// idle branch, and GotActive no longer activates.
    /// </summary>
    private bool isDead;

    //properties
    public Transform Player; // player
    private AnimationController anim; // animation controler
    
    public float chaseSpeed = 2f;
    public float attackDistance = 10f;
    public float listenDistance = 20f;
    /// <summary>
    /// Attack aims at Player.position minus this, which is 2.9 units lower than the player
    /// transform and 0.21 units further along +x.
    /// </summary>
    private Vector3 eyeHeight = new Vector3(-0.21f,2.9f,0f);
    public float patrolSpeed = 2f;

    //navmesh variables
    public NavMeshAgent navMeshAgent;
    public GameObject colliderss; // for deactivate..

    //cover varibales
    private CoverPoint coverPoint;
    public Transform seenDetection;

    //patrol
    public bool patrol = false;

    /// <summary>
    /// The default holds only bit 9, and activateNeighbours also checks for layer 9.
    /// </summary>
    public LayerMask mask = 1 << 9; // for other enemies...
    public GameObject[] wayPoints;

    //private
    [HideInInspector]
    public int index = 0;
    //to calc is had enemy reloading before or not
    private bool wasReloading;
    /// <summary>
    /// Set on each chase tick so the next attack tick asks for a fresh cover point.
    /// </summary>
    private bool findCover;

    [HideInInspector]
    public Vector3 postion;

    [HideInInspector]
    public Quaternion rotation;
    [HideInInspector]
    public bool goneOffline;

    private bool canChase = true;
    private EnemyAttack enemyAttack;
    [HideInInspector]
    public bool busyInActivation;

    public bool debugLog;
    // functions

    void Start()
    {

        // An inspector value is kept; otherwise the object tagged FPSCamera is used.
        Player = Player == null ? GameObject.FindGameObjectWithTag("FPSCamera").transform : Player;


        anim = GetComponent<AnimationController>();
        // Records the spawn pose that UpdateRespawn puts back.
        UpdateTransform();

        enemyAttack = GetComponent<EnemyAttack>();

        navMeshAgent = GetComponent<NavMeshAgent>();

        // Decisions begin after one second and then repeat once a second, so the enemy can react
        // up to a second late.
        InvokeRepeating("UpdateAI", 1f, 1f);
    }

    void Update()
    {

        if (WeaponBehavior.actionOn)
        {
            navMeshAgent.enabled = false;
        }
        else
        {
            navMeshAgent.enabled = true;
        }
    }
    void UpdateAI()
    {


        GameStatus gStatus = LevelControl.instance.gameStatus;
        // In any other status the enemy only unlocks its animation and idles.
        if (gStatus == GameStatus.Resume || gStatus == GameStatus.Playing || gStatus == GameStatus.defaultStatus)
        {

            float distance = GetDistance();

            if (isActive && !isDead)
            {

                // listenDistance starts at the inspector value. GotActive raises it to 200 and the
                // first attack raises it to 700, so an engaged enemy keeps hearing the player from
                // far away.
                if (distance < listenDistance)
                {
                    //chase to player
                    if (distance > attackDistance && canChase == true)
                    {

                        chase();
                        findCover = true;

                        if (coverPoint != null)
                        {
                            // Frees the point so the manager can hand it to another enemy.
                            coverPoint.occupied = false;
                            coverPoint = null;

                        }

                    }
                    else
                    { // attack

                        canChase = false;

                        //reset 
                        if (listenDistance < 700 || findCover == true)
                        {
                            FindAndHideUnderCover();
                            findCover = false;
                        }


                        Attack();

                        listenDistance = 700f;
                    }

                }

            }
            else if (!isDead)
            {

                if (patrol == true)
                {
                    DoPatrol();
                }

                // update alert 
                if (CanSeePlayer())
                {
                    GotActive();
                }

                //hurt nearby him zomby walked automatically activated
                if (distance < attackDistance && (CanSeePlayer(seenDetection) == true) || distance < 3)
                {
                    GotActive();
                }

            }
        }
        else
        {
            anim.locked = false;
            anim.UpdateAnimation(AnimationType.idle);
        }
	}


    /// <summary>
    /// Neighbours woken through activateNeighbours get nearbyOnly true, so the alert spreads over a
    /// 5-unit radius instead of 20. The colliderss handling below runs even when the enemy is dead.
    /// </summary>
    public void GotActive(bool nearbyOnly = false)
    {
        if (!isDead)
        {
            isActive = true;
            patrol = false;
            listenDistance = 200f;

            if (nearbyOnly)
            {
                StartCoroutine("activateNeighbours", 5);
            }
            else
            {
                StartCoroutine("activateNeighbours", 20);
            }
        }

        if (colliderss)
        {
            if (GetComponent<CharacterDamage>().respawnObject)
            {
                colliderss.SetActive(false);
            }
            else {
                Destroy(colliderss);
            }
        }



    }

    public void GotDeactive()
    {
        isActive = false;

    }

    public bool amIActive()
    {
        return isActive;
    }



    public IEnumerator activateNeighbours(float radius)
    {

        // No alert spreads while one is already running, or while the player has barrel bullets
        // and BarrelBulletsStatusProp is set.
        if (busyInActivation == true || (PlayerProfile.instance.barrelBullets > 0 && PlayerProfile.instance.BarrelBulletsStatusProp == true))
        {
            yield break;
        }

        busyInActivation = true;

        Collider[] enemies = Physics.OverlapSphere(transform.position, radius, mask);

        foreach (Collider e in enemies)
        {

            if (e != null)
            {

                // Only colliders on the enemies' layer 9 are alerted, whatever the mask holds.
                if (e.gameObject.layer == 9)
                {

                    if (gameObject != e.gameObject)
                    {

                        // SendMessageUpwards lets a collider on a child object reach the EnemyAI
                        // on its parent.
                        e.gameObject.SendMessageUpwards("GotActive", true, SendMessageOptions.DontRequireReceiver);
                    }


                }

            }

            // Waits after every collider, skipped ones included. Six hits take six seconds, and
            // busyInActivation blocks new spreads for that whole time.
            yield return new WaitForSeconds(1.0f);
        }

        busyInActivation = false;
    }


    /// <summary>
    /// Do Actual Attack By Enemy
    /// </summary>
    public void Attack()
    {

        // Acts only once the agent has nearly stopped, for example at a cover point or at the
        // chase stopping distance.
        if (navMeshAgent.velocity.magnitude < 1f) // we stoped  
        {

            if (navMeshAgent.enabled)
                navMeshAgent.Stop(true);
            anim.UpdateAnimation(AnimationType.idle);

            // While EnemyAttack reloads, ReloadAnims sends the enemy to the safe point. When
            // reloading has ended and wasReloading is set, the enemy walks back to the firing
            // point before it fires again.
            if (enemyAttack.reloading == true)
            {
                StartCoroutine(ReloadAnims());
            }
            else if (wasReloading == true)
            {// goto attack again
                GotoFirePoint();
                wasReloading = false;
            }
            else
            {

                transform.LookAt(Player.position - eyeHeight);
                
                // In defaultStatus the enemy turns toward the player but does not fire.
                if (LevelControl.instance.gameStatus != GameStatus.defaultStatus)
                    enemyAttack.Fire(false);

            }

        }
		
	}
    /// <summary>
    /// Just Getting Cover For Player
    /// </summary>
    /// <returns></returns>
	private IEnumerator UpdateCoverPoint()
    {

        CoverPoint found = null;
        // The lambda stores the point in the local variable. The manager checks one point per
        // frame, so the result can arrive many frames later.
        StartCoroutine(EnemiesCoverPointsManager.instance.GetClosestCoverPoint(Player.position, p => found = p));
		// Waits until the manager hands this enemy its own point.
		while(found == null) {
			yield return new WaitForSeconds (0.02f);
		}

		coverPoint = found;

        HideUnderCover();
	}
	
    private IEnumerator ReloadAnims()
    {
        anim.locked = false;

        HideUnderCover();
        yield return new WaitForSeconds(1f);

        // The reloading state is read after the one-second wait, and |= keeps the flag true once
        // it is set.
        wasReloading |= enemyAttack.reloading;

    }
	
	void HideUnderCover()
    {

		if (coverPoint != null) {


			// Unlocks the animation just long enough to force the run state, then puts the
			// previous lock back.
			bool tempLocked = anim.locked;
		
			anim.locked = false;
			anim.UpdateAnimation (AnimationType.run);
			anim.locked = tempLocked;

			navMeshAgent.destination = coverPoint.safePoint.position;
			// Zero stopping distance sends the agent onto the point itself; chase sets it to
			// attackDistance instead.
			navMeshAgent.stoppingDistance = 0.0f;
			navMeshAgent.speed = chaseSpeed;
		}

	}
	
    void GotoFirePoint()
    {

        if (coverPoint != null)
        {

            bool tempLocked = anim.locked;
            anim.locked = false;
            anim.UpdateAnimation(AnimationType.run);
            anim.locked = tempLocked;

            navMeshAgent.destination = coverPoint.firingPoint.position;
            navMeshAgent.stoppingDistance = 0.0f;
            navMeshAgent.speed = chaseSpeed;
        }

    }

    void FindAndHideUnderCover()
    {
        StartCoroutine(UpdateCoverPoint());
    }

    public void SetUpRespawn()
    {
        isDead = false;
        // Stays true until UpdateRespawn puts the enemy back at its stored pose.
        goneOffline = true;
        GotActive(false);
    }
	
    public void UpdateRespawn()
    {

        transform.position = postion;
        transform.rotation = rotation;

        goneOffline = false;
        anim.locked = false;
        
        canChase = true;
        anim.locked = false;
        anim.UpdateAnimation(AnimationType.idle);
    }

    public void UpdateTransform()
    {

        postion = transform.position;
        rotation = transform.rotation;
    }

    void DoPatrol()
    {
        if (WeaponBehavior.actionOn)
        {
            // This value is never applied, because the method returns early and the next call sets
            // it back to 2.
            patrolSpeed = -2f;
            anim.UpdateAnimation(AnimationType.idle);
            navMeshAgent.enabled = false;
            return;
        }
        else
        {
            patrolSpeed = 2f;
            navMeshAgent.enabled = true;
        }
        // go towards wayPoint

        if (wayPoints == null || wayPoints.Length == 0 || !wayPoints[index])
        {
            patrol = false;
            return;
        }

        anim.UpdateAnimation(AnimationType.walk);
        navMeshAgent.destination = wayPoints[index].transform.position;
        navMeshAgent.stoppingDistance = 0f;
        navMeshAgent.speed = patrolSpeed;

        // Uses the waypoint's height for the enemy's position, so only the horizontal gap counts.
        // Within 0.1 units the index moves on and wraps; with 3 waypoints, index 2 goes to 0.
        if (Vector3.Distance(wayPoints[index].transform.position, new Vector3(transform.position.x,wayPoints[index].transform.position.y,transform.position.z)) < 0.1f)
        {
            index = (index + 1) % wayPoints.Length;
        }

    }

    void Die()
    {
        GotDeactive();
        isDead = true;

        if (navMeshAgent.enabled)
            navMeshAgent.Stop(true);

        // A death alerts enemies within 10 units.
        StartCoroutine("activateNeighbours", 10);

        if (colliderss)
        {
            Destroy(colliderss);
        }
    }

    void chase()
    {
        anim.UpdateAnimation(AnimationType.run);

        if (navMeshAgent.enabled)
            navMeshAgent.SetDestination(Player.position);

        // The agent halts about attackDistance away, which lets the next tick take the attack
        // branch.
        navMeshAgent.stoppingDistance = attackDistance;
        navMeshAgent.speed = chaseSpeed;
    }

    void GoOutOfSight()
    {

    }

    float GetDistance()
    {
        return Vector3.Distance(Player.position, transform.position);
    }

    float GetDistanceIngnoringHeight()
    {
        return Vector3.Distance(Player.position, new Vector3(transform.position.x, Player.position.y, transform.position.z));
    }

    public bool CanSeePlayer(Transform t = null, bool lookBefore = false)
    {
        if (t == null)
            t = transform;
        if (lookBefore)
            t.LookAt(Player.position);

        RaycastHit hit;
        // Casts 20 units from t along its forward direction. The result is true only if the first
        // collider hit is tagged Player.
        if (Physics.Raycast(t.position, t.forward, out hit, 20f) && hit.collider.tag == "Player")
        {
            return true;
        }
        return false;
    }

    bool MoveTowards(Vector3 position)
    {
        // Calc angle to position
        Vector3 delta = position - transform.position;
        delta.y = 0;

        // break if we almost already there
        if (delta.magnitude < 0.5f)
        {
            // Counts as arrived within 0.5 units horizontally; otherwise it turns toward the
            // target and returns false.
            return true;
        }
        else
        {
            // make slow turn towards position
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(delta), 3f * Time.deltaTime);
            // Bug.. When Z or X angle is different then 0, model get weird movement
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

            // make it slow when need big angle change..
            // forward direction
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            float dot = Vector3.Dot(forward, delta.normalized);
            // Clamp because of angle drift
            dot = Mathf.Clamp01(dot);
            // calc forward
            delta = forward * chaseSpeed * dot;
            return false;
        }
    }

    void RotateTowards(Vector3 position)
    {
        Vector3 delta = position - transform.position;
        delta.y = 0;
        // Below 0.01 units LookRotation would get a near-zero vector, so the method does not turn.
        if (delta.magnitude < 0.01f)
        {
            return;
        }

        transform.rotation = Quaternion.Slerp(transform.rotation,
                                              Quaternion.LookRotation(delta),
                                              Time.deltaTime);
        // Bug.. When Z or X angle is different then 0, model get weird movement
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

    }

    void OnAnimatorMoves()
    {
    }



    /// <summary>
    /// Unity calls this each frame on an object with an Animator. While patrolling, an agent moving
    /// slower than 0.1 switches the enemy to idle.
    /// </summary>
    void OnAnimatorMove()
    {
        // update animation to idle 
        if (navMeshAgent.velocity.magnitude < 0.1f && patrol == true)
        {
            anim.UpdateAnimation(AnimationType.idle);

        }
    }


}
