/*
 * Controls one enemy car that chases or drives ahead of the player's car. Awake runs Init to cache
 * the audio source, rigidbody, child particles and explosion prefab. m_SetPlayer must then be
 * assigned before PlayerMent, because PlayerMent loads the skin's sounds and calls Rebirth, which
 * reads the player transform. On each OperationMode call, ChangeState picks a state and target
 * speed from the distance to the player, then isAIState applies it: Chase steers toward the
 * player, forward drives along the car's up axis, and Die plays the death effects once and returns
 * the object to the pool. A collision with another AI switches the state to Die.
 */
using UnityEngine;
public class AIPlayer : PlayerBase
{
    /// <summary>
    /// Cleared by PlayerDie when the player dies; ChangeState treats null as having no target.
    /// </summary>
    private Transform m_Playertransform;
    public AIStateType m_AIState;
    /// <summary>
    /// Base speed captured in Rebirth. Every target speed in ChangeState is a multiple of this
    /// value rather than of m_Speed, so repeated speed-ups never compound.
    /// </summary>
    public float m_immobSpeed;

    private AudioSource AISound;
    private AudioClip AIMoveClip, AIDieClip;

    private ParticleSystem AIPartic;

    public ParticleSystem m_ParSystem;

    private GameObject m_DieBoom;

    /// <summary>
    /// Set once the Die state has run, so isAIState is no longer called and Die does not repeat on
    /// later ticks.
    /// </summary>
    private bool isdie;


    public Transform m_SetPlayer
    {
        set
        {
            m_Playertransform = value;
        }
    }

    public AIPlayer(int id, int skinid, float speed, int hp, int grade, PlayerType playerType)
            : base(id, skinid, speed, hp, grade, playerType)
    {
    }
    public override void PlayerMent(int id, int skinid, float speed, int hp, int grade, PlayerType m_PlayerTypes, float rotionSpeed)
    {
        base.PlayerMent(id, skinid, speed, hp, grade, m_PlayerTypes, rotionSpeed);
        // A skin with no move clip of its own falls back to clip 3; the die clip below falls back
        // to clip 1.
        if (Resources.Load<AudioClip>("AudioClip/CarMoveSound/" + skinid) == null)
        {
            AIMoveClip = Resources.Load<AudioClip>("AudioClip/CarMoveSound/3");
        }
        else
        {
            AIMoveClip = Resources.Load<AudioClip>("AudioClip/CarMoveSound/" + skinid);
        }
        if (Resources.Load<AudioClip>("AudioClip/CarDieSound/" + skinid) != null)
        {
            AIDieClip = Resources.Load<AudioClip>("AudioClip/CarDieSound/" + skinid);
        }
        else
        {
            AIDieClip = Resources.Load<AudioClip>("AudioClip/CarDieSound/1");
        }
        // Rebirth needs m_Rig from Init and the player transform from m_SetPlayer already in
        // place.
        Rebirth();
    }
    public void AIPlayMoveSound()
    {
        // Only the saved music value "2" plays the clip; the login step mutes both volumes for
        // "1".
        if (SaveManager._Inst.GetMusic == "2")
        {
            AISound.clip = AIMoveClip;
            AISound.Play();
            AISound.loop = true;
        }
    }
    public void AIDieSound()
    {
        if (SaveManager._Inst.GetMusic == "2")
        {
            AISound.clip = AIDieClip;
            AISound.loop = false;
            AISound.Play();
        }
    }


    public override bool Die()
    {
        if (m_ParSystem != null)
        {
            var otherObj = GameObject.Instantiate(m_ParSystem.gameObject, transform.parent);
            // The particle copy is parented to this car's parent, not the car, so it keeps playing
            // while the car is hidden and pooled; it is shrunk to 0.01 and destroyed after one
            // second.
            otherObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            otherObj.transform.position = transform.position;

            otherObj.gameObject.SetActive(true);
            otherObj.GetComponent<ParticleSystem>().Play();
            GameObject.Destroy(otherObj.gameObject, 1f);
        }
        var go = GameObject.Instantiate(m_DieBoom.gameObject, transform.parent);
        go.transform.position = transform.position;
        GameObject.Destroy(go.gameObject, 2);

        // The collider is turned off and the sprite made fully transparent so the dead car neither
        // hits nor shows during the one-second wait before pooling; the first three children must
        // exist.
        transform.GetComponent<BoxCollider2D>().enabled = false;

        transform.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);

        if (AIPartic != null)
        {
            AIPartic.Stop();
        }
        AIDieSound();

        // Pooling waits one second so the die sound and effects can finish on this object.
        Invoke("DieInvoke", 1);

        return true;
    }

    private void DieInvoke()
    {
        PoolManager.InstanceGet.putPool(gameObject);
    }

    public override void Init()
    {
        AISound = transform.GetComponent<AudioSource>();
        // m_Rig must be set here, before Rebirth reads its mass.
        m_Rig = GetComponent<Rigidbody2D>();
        AISound.volume = 0.4f;
        // OnCollisionEnters checks for this tag on the other car.
        transform.tag = "AI";
        AIPartic = transform.GetComponentInChildren<ParticleSystem>();
        m_DieBoom = Resources.Load<GameObject>("Prefab/Obj/boom").gameObject;
    }

    /// <summary>
    /// AI的初始化
    /// </summary>
    public void Rebirth()
    {
        m_Mass = m_Rig.mass;
        // Registers PlayerDie with the player's death callback so m_Playertransform is nulled when
        // the player dies; m_SetPlayer must already have been assigned for this call.
        m_Playertransform.transform.GetComponent<Player>().DieCallBack(PlayerDie);

        transform.GetComponent<BoxCollider2D>().enabled = true;
        transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

        m_AIState = AIStateType.forward;
        m_immobSpeed = m_Speed;
        isdie = false;
        AIPlayMoveSound();

        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);

        if (AIPartic != null)
        {
            AIPartic.Play();
        }
    }
    public void PlayerDie()
    {
        m_Playertransform = null;
    }

    public override void LeftRotate(Transform transform, float speed)
    {
    }
    public override void OnCollisionEnters(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("AI"))
        {
            // Only marks the car dead; the effects run on the next isAIState call.
            m_AIState = AIStateType.Die;
            SceneManagers._Inst.KillAI();
        }

    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
    }

    public override void OperationMode()
    {
        // ChangeState is skipped once dead so the Die state is not overwritten.
        if (m_AIState != AIStateType.Die)
        {
            ChangeState();
        }
        if (!isdie)
        {
            isAIState();
        }
    }

    public override void RightRotate(Transform transform, float speed)
    {
    }

    public void isAIState()
    {
        switch (m_AIState)
        {
            case AIStateType.Chase:
                AIChase();
                break;
            case AIStateType.forward:
                UpdataForWard(transform, m_Speed);
                break;
            case AIStateType.Die:
                Die();
                // Velocity is zeroed after Die so the hidden car stops moving.
                m_Rig.velocity = Vector3.zero;
                isdie = true;
                break;
            default:
                break;
        }
    }

    public bool AIChase()
    {
        // Within 1 unit of the player, neither rotation nor velocity changes, so the car keeps its
        // previous velocity.
        if (Vector3.Distance(transform.position, m_Playertransform.position) >= 1f)
        {
            var fireball = m_Playertransform.position - transform.position;
            fireball = fireball.normalized;
            float angle;
            // Vector3.Angle is unsigned (0 to 180), and a positive z rotation turns the up axis to
            // the left, so targets on the right need a negative angle: direction (1,0) gives 90,
            // which is negated to -90.
            if (fireball.x > 0)
            {
                angle = -Vector3.Angle(Vector3.up, fireball);
            }
            else
            {
                angle = Vector3.Angle(Vector3.up, fireball);
            }
            // Turns part of the way each tick, by deltaTime times m_RotionSpeed, instead of
            // snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), Time.deltaTime * m_RotionSpeed);
            // Speed is multiplied by deltaTime, so speed 10 with a 0.02 s step gives a velocity of
            // 0.2 units per second.
            m_Rig.velocity = transform.up * Time.deltaTime * m_Speed;
            return true;
        }
        return false;
    }

    public void ChangeState()
    {
        if (m_Playertransform != null)
        {
            if (m_AIState != AIStateType.Die)
            {
                // Distance bands: more than 1 up to 1.5 drives straight at 1.3 times base; more
                // than 1.5 up to 4 chases at 1.2 times; anything else (1 or less, or beyond 4)
                // chases at 0.9 times. At distance 3 the state becomes Chase, aiming at 1.2 times.
                if (Vector3.Distance(transform.position, m_Playertransform.position) <= 1.5f && Vector3.Distance(transform.position, m_Playertransform.position) > 1f)
                {
                    m_AIState = AIStateType.forward;
                    AISpeedUp(m_immobSpeed * 1.3f);
                }
                else if (Vector3.Distance(transform.position, m_Playertransform.position) > 1.5f && Vector3.Distance(transform.position, m_Playertransform.position) <= 4)
                {
                    m_AIState = AIStateType.Chase;
                    AISpeedUp(m_immobSpeed * 1.2f);
                }
                else
                {
                    AISpeedUp(m_immobSpeed * 0.9f);
                    m_AIState = AIStateType.Chase;
                }
            }
            else
            {

            }
        }
        else
        {
            // With no player left, the car drives straight and eases toward 1.4 times base speed.
            m_AIState = AIStateType.forward;
            AISpeedUp(m_immobSpeed * 1.4f);
        }
    }

    public void AISpeedUp(float speed)
    {
        // Eases toward the target on each call: going from 10 toward 13 with deltaTime 0.02, the
        // factor is 0.08, giving 10.24. Once Mathf.Approximately matches, it snaps to the exact
        // target.
        m_Speed = Mathf.Lerp(m_Speed, speed, Time.deltaTime * 4);
        if (Mathf.Approximately(m_Speed, speed))
        {
            m_Speed = speed;
        }
    }

    public override void UpdataForWard(Transform transform, float speed)
    {
        m_Rig.velocity = transform.up * Time.deltaTime * speed;
    }

    public void Start()
    {
        // A child named "Die" overrides any particle system assigned in the inspector.
        if (transform.Find("Die") != null)
            m_ParSystem = transform.Find("Die").GetComponent<ParticleSystem>();
    }
    void Awake()
    {
        Init();
    }
    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

}
