/*
 * Drives the player craft. Each physics step, through PlayerBase.FixedUpdate, OperationMode pushes
 * the body forward and turns it. The turning and a sideways push come from ramp timers that the
 * left and right input callbacks grow and that straight movement decays; the same step also moves
 * the shadow child. Trigger contacts with AI craft cost health based on the side hit, gold pickups
 * are counted and pooled, and map tiles are rolled forward. At zero health, Die stops input and
 * motion, then either hands off to GameManager for a single reward-video revive or opens game
 * over; PlayerResurgence, DieReset, PlayerMoveInit and InputInit restore state afterwards.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Player : PlayerBase
{
    /// <summary>
    /// 玩家双击次数
    /// </summary>
    public int m_DoubleHit;
    public Player(int id, int skinid, float speed, int hp, int grade, PlayerType playerType) : base(id, skinid, speed, hp, grade, playerType)
    {

    }
    private Transform playerTransform;
    public Transform playerTransfroms
    {
        get
        {
            return playerTransform;
        }
    }
    /// <summary>
    /// 死亡事件
    /// </summary>
    /// <param name="AI"></param>
    public void DieCallBack(Action AI)
    {
        // Handlers accumulate. Die and BanResurgence invoke the combined delegate directly, so at
        // least one handler must be added before either runs.
        mPlayerDieCallBack += AI;
    }
    /// <summary>
    /// 玩家四元数
    /// </summary>
    private Quaternion playerQuaternion;
    public Quaternion playerQuaternions
    {
        get
        {
            return playerQuaternion;
        }
    }
    /// <summary>
    /// 玩家信息赋值
    /// </summary>
    /// <param name="id"></param>
    /// <param name="skinid"></param>
    /// <param name="speed"></param>
    /// <param name="hp"></param>
    /// <param name="grade"></param>
    /// <param name="m_PlayerTypes"></param>
    /// <param name="rotionSpeed"></param>
    public override void PlayerMent(int id, int skinid, float speed, int hp, int grade, PlayerType m_PlayerTypes, float rotionSpeed)
    {
        base.PlayerMent(id, skinid, speed, hp, grade, m_PlayerTypes, rotionSpeed);
    }
    /// <summary>
    /// 撞到怪物
    /// </summary>
    /// <returns></returns>
    public override bool Die()
    {
        //生成特效
        if (m_DieParSystem != null)
        {
            // The craft is hidden only when a death effect exists. The effect is created under the
            // parent, not under the hidden player, so it stays visible, and it is removed after
            // two seconds.
            transform.gameObject.SetActive(false);
            GameObject par = Instantiate(m_DieParSystem.gameObject, transform.parent);
            par.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            par.transform.position = transform.position;
            par.gameObject.SetActive(true);
            par.GetComponent<ParticleSystem>().Play();
            Destroy(par.gameObject, 2.0f);
        }
        DieScoure();
        Debug.Log("主角死亡");
        // Saved so PlayerResurgence can put the craft back where it died.
        m_resurgence = transform.position;
        //关闭输入
        InputController.Instance.m_LeftCallBake -= LeftCallBack;
        InputController.Instance.m_RightCallBake -= RightCallBack;
        //重置刚体的速度
        m_Rig.velocity = Vector2.zero;
        m_Speed = 0;
        //碰撞体开关执行关闭
        transform.GetComponent<BoxCollider2D>().enabled = false;
        //通知AI完成战斗动作
        mPlayerDieCallBack();
        SignInstance<SceneManagers>._Inst.isPlay = false;
        //是否可以允许复活
        if (AdsManager._inst.IsRewardVideoLoaded() && m_PlayerResurgence)
        {
            // A revive is offered only while a reward video is loaded and this run has not yet
            // revived; returning false marks the death as not final.
            Debug.Log("拥有复活的机会");
            SignInstance<GameManager>._Inst.PlayerResurgence(this);
            return false;
        }
        //弹出结算面板
        SignInstance<GameManager>._Inst.ChangeState(GameState.GameOver);
        // True means the run is over and the game-over state has been entered.
        return true;
    }
    /// <summary>
    /// 禁止复活
    /// </summary>
    public void BanResurgence()
    {
        // Changes neither m_PlayerResurgence nor game state; it only re-invokes the handlers added
        // through DieCallBack.
        mPlayerDieCallBack();
    }
    public void PlayerDieInit()
    {
        // Children 0 and 1 carry the TrailRenderer trails that DieReset turns back on.
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(false);
    }
    /// <summary>
    /// 玩家的复活
    /// </summary>
    public void PlayerResurgence()
    {
        // Re-activates the object that Die may have hidden and resumes play at the saved death
        // position. It also clears m_PlayerResurgence, so no second revive is offered until
        // PlayerMoveInit or Init allow it again.
        this.gameObject.SetActive(true);
        //关闭广告面板
        UIPanelManager.Instance.PopPanel();
        UIPanelManager.Instance.PushPanel("Combat");
        Debug.Log("恭喜你再一次的复活");
        SignInstance<SceneManagers>._Inst.isPlay = true;
        //把人物的前一刻的坐标赋值给新的人物
        transform.position = m_resurgence;
        //复活过一次,关闭复活的开关
        m_PlayerResurgence = false;
        //开启输入
        InputController.Instance.m_LeftCallBake = LeftCallBack;
        // Plain assignment replaces whatever handlers the input controller held, so reviving more
        // than once does not stack calls.
        InputController.Instance.m_RightCallBake = RightCallBack;
        //人物属性还原
        m_Speed = 265;
        m_Hp = 200;
        //碰撞体开关执行启动
        transform.GetComponent<BoxCollider2D>().enabled = true;
        //启动人物的移动音效
        PlayMoveScoure();
        CombatUI.Instance.ResurgenceShow(m_Hp);
    }
    /// <summary>
    /// 结算面板 
    /// 
    /// 主角的重置
    /// </summary>
    public void DieReset()
    {
        //地图重构
        SignInstance<MapManager>._Inst.Init();
        //主角位置重置
        transform.position = m_StartPosition;
        //主角旋转角度重置
        transform.rotation = m_StartRotion;
        //开启尾焰
        this.transform.GetChild(0).gameObject.SetActive(true);
        this.transform.GetChild(1).gameObject.SetActive(true);
        // A trail time of zero keeps the trails from drawing a streak from the death point to the
        // start position; TrailRenderOpen lengthens them to one second after 0.3 s.
        this.transform.GetChild(0).gameObject.GetComponent<TrailRenderer>().time = 0.0f;
        this.transform.GetChild(1).gameObject.GetComponent<TrailRenderer>().time = 0.0f;
        StartCoroutine("TrailRenderOpen");
        //相机位置重置
        Camera.main.transform.position = m_StartPosition;
        //相机角度重置
        Camera.main.transform.rotation = m_StartRotion;
       // Clearing the turn timers stops leftover turning or sideways force at the start of the
       // next run. Setting openAudio to false keeps PlayMoveScoure silent until InputInit.
       Times3 = 0.0f;
        Times4 = 0.0f;
        Times2 = 0.0f;
        Times = 0.0f;
        openAudio = false;
    }
    public void PlayerMoveInit()
    {
        //碰撞体开关执行启动
        transform.GetComponent<BoxCollider2D>().enabled = true;
        m_PlayerResurgence = true;
        // value and Leftvalue are static, so this resets them for every Player instance.
        Leftvalue = 1.0f;
        value = 1.0f;
        //移动速度
        m_Speed = 265f;
        m_Hp = 200;
        // m_MaxBlood is the base for CollisionReduceBlood's damage, so it must be set here before
        // any hit.
        m_MaxBlood = m_Hp;
    }
    public void InputInit()
    {
        InputController.Instance.m_LeftCallBake = LeftCallBack;
        InputController.Instance.m_RightCallBake = RightCallBack;
        // openAudio is set after this call, so the move loop starts here only if openAudio was
        // already true; otherwise it starts on a later call, such as from OperationMode while
        // moving straight.
        PlayMoveScoure();
        openAudio = true;
    }
    public override void Init()
    {
        m_PlayerResurgence = true;
        transform.GetComponent<BoxCollider2D>().enabled = true;
    }
    /// <summary>
    /// 左旋转
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="speed"></param>
    public override void LeftRotate(Transform transform, float speed)
    {
        // Turns clockwise by Times4 capped at speed, times speed, per step. With speed 5, Times4
        // at its cap and a 0.02 s step, that is 5 × 0.02 × 5 = 0.5 degrees; Times4 only grows
        // through RightCallBack.
        m_Rig.MoveRotation(m_Rig.rotation - Mathf.Clamp(Times4, 0, speed) * Time.deltaTime * speed);
        // next is the current rotation turned m_RotionSpeed degrees about the forward axis, so the
        // angle below depends on m_RotionSpeed rather than on how far the body actually turned.
        Quaternion next = Quaternion.Euler(transform.eulerAngles - transform.forward * m_RotionSpeed);
        /* 每次转弯当前朝向与下个朝向之间的弧度值 */
        float angleInRadians = Quaternion.Angle(transform.rotation, next) * Mathf.Deg2Rad / Time.fixedDeltaTime;
        /* 根据运动方程计算离心力 F=ma=mvv/r=mvw */
        float centripetalForce = m_Rig.mass * (angleInRadians * angleInRadians) * Mathf.Clamp(Times, 0, 0.9f);
        /* 计算离心力具体方向 */
        Vector3 dir = Quaternion.Euler(0, 0, 35f) * -transform.right;
        /* 离心力落到物体上 */
        m_Rig.AddForce(dir * centripetalForce);
    }
    /// <summary>
    /// 右旋转
    /// </summary>
    /// <param name="transform">旋转的目标位置</param>
    /// <param name="speed">速度</param>
    public override void RightRotate(Transform transform, float speed)
    {
        // Mirror of LeftRotate, called while isLeft. It adds to the rotation using Times3 and
        // scales the push by Times2, both of which only LeftCallBack grows.
        m_Rig.MoveRotation(m_Rig.rotation + Mathf.Clamp(Times3, 0, speed) * Time.deltaTime * speed);
        // Example: with m_RotionSpeed 5, forward along world z and a 0.02 s step, the angle is 5°
        // = 0.0873 rad, or 4.36 rad/s. With mass 1 and Times2 0.5 the force is 1 × 19.0 × 0.5 ≈
        // 9.5, applied along right turned by -35°.
        Quaternion next = Quaternion.Euler(transform.eulerAngles - transform.forward * m_RotionSpeed);
        /* 每次转弯当前朝向与下个朝向之间的弧度值 */
        float angleInRadians = Quaternion.Angle(transform.rotation, next) * Mathf.Deg2Rad / Time.fixedDeltaTime;
        /* 根据运动方程计算离心力 F=ma=mvv/r=mvw */
        float centripetalForce = m_Rig.mass * (angleInRadians * angleInRadians) * Mathf.Clamp(Times2, 0, 0.9f);
        /* 计算离心力具体方向 */
        Vector3 dir = Quaternion.Euler(0f, 0, -35) * transform.right;
        /* 离心力落到物体上 */
        m_Rig.AddForce(dir * centripetalForce);
    }

    /// <summary>
    /// 碰撞事件
    /// </summary>
    /// <param name="collision"></param>
    public override void OnCollisionEnters(Collider2D collision)
    {
        // Reached through PlayerBase.OnTriggerEnter2D, so these are trigger contacts. Damage is
        // applied before the AI is marked dead and counted, and CollisionReduceBlood may already
        // have called Die.
        if (collision.gameObject.tag.Equals("AI"))
        {
            //碰撞死亡
            CollisionReduceBlood(collision.transform.position);
            collision.GetComponent<AIPlayer>().m_AIState = AIStateType.Die;
            SignInstance<SceneManagers>._Inst.KillAI();
            //碰撞震动
            Camera.main.DOShakeRotation(0.2f, new Vector3(0, 0, 5), 10, 90, true);
        }
        else if (collision.gameObject.tag.Equals("Gold"))
        {
            //得到金币
            SignInstance<SaveManager>._Inst.GetPlayerGold = 10;
            AudioManager.Instance.PlaySound((int)AudioSoundType.Coin);
            CombatUI.Instance.EatGoldShow();
            //销毁金币
            PoolManager.InstanceGet.putPool(collision.gameObject);
            SignInstance<SceneManagers>._Inst.SceneGold--;
            SELNOVIA.DataManager.Instance.taskeData.NowGoldSum++;
        }
    }
    int mapStayCount;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Map")
        {
            // One counter is shared by all map tiles and counts stay callbacks, which arrive each
            // physics step. Every 20th call rolls whichever tile triggered it.
            mapStayCount++;
            if (mapStayCount >= 20)
            {
                mapStayCount = 0;
                SignInstance<MapManager>._Inst.InfiniteRoll(collision.gameObject);
            }
        }
    }
    float Direction;
    /// <summary>
    /// 阴影计算
    /// </summary>
    /// <param name="Player">玩家的坐标</param>
    /// <param name="Shadow">你的阴影坐标</param>
    /// <param name="Reference">目标物体</param>
    public void CountShadow(Transform Player, Transform Shadow, Transform Reference)
    {
        // Only the x part of the direction toward the reference is used. The shadow drifts along
        // world x at up to 4 units per second, then is clamped to within 0.03 of the player's x
        // and snapped to its y and z; a 0.08 move at a 0.02 s step is cut back to 0.03.
        m_ShadowVe3 = (Reference.transform.position - Player.transform.position).normalized;

        Shadow.transform.Translate(new Vector3(m_ShadowVe3.x, 0, 0) * Time.deltaTime * 4f, Space.World);
        Shadow.transform.position = new Vector3(Mathf.Clamp(Shadow.transform.position.x, this.transform.position.x - 0.03f, this.transform.position.x + 0.03f), this.transform.position.y, this.transform.position.z);

    }
    /// <summary>
    /// 减少血量
    /// </summary>
    /// <param name="point"></param>
    public void CollisionReduceBlood(Vector3 point)
    {
        //判断碰撞时的位置,如果点在飞船的上方就与飞船前方向相同否则不同 因此可以计算碰撞点到纸飞机的向量与纸飞机正前方向的点乘
        Vector3 collisionPoint = point - this.transform.position;
        // A positive dot product means the contact lies ahead of the craft. With m_MaxBlood 200, a
        // front hit costs (int)(200/1.5) = 133 and a rear hit (int)(200/2.5) = 80, so two front
        // hits or three rear hits from full health reach zero.
        if (Vector3.Dot(this.transform.up, collisionPoint) > 0)
        {
            //正一
            print("这里减少的血量是总血量的2分之1");
            this.m_Hp = this.m_Hp - (int)(m_MaxBlood / 1.5f);
        }
        else
        {
            Debug.Log("在后");
            //负一
            print("这里减少的血量是总血量的3分之1");
            this.m_Hp = this.m_Hp - (int)(m_MaxBlood / 2.5f);
        }
        CombatUI.Instance.BruiseShow(m_Hp);
        // Health is floored at zero, and Die then runs from inside the collision handling.
        if (this.m_Hp <= 0)
        {
            this.m_Hp = 0;
            this.Die();
        }
    }
    /// <summary>
    /// 向前移动
    /// </summary>
    public override void UpdataForWard(Transform transform, float speed)
    {
        // Velocity is overwritten each step rather than added to. Inside FixedUpdate,
        // Time.deltaTime returns the fixed step, so speed 265 at 0.02 s gives 5.3 units per second
        // along up.
        m_Rig.velocity = (transform.up * Time.deltaTime * speed);
    }
    /// <summary>
    /// 限制玩家的坐标
    /// </summary>
    private void PlayerImposePosition()
    {
        // The checks are chained with else-if, so one call corrects only one axis. At local (5, 6)
        // only x is set to 4; y is corrected on a later call.
        if (transform.localPosition.x >= 4)
        {
            transform.localPosition = new Vector2(4, transform.localPosition.y);
        }
        else if (transform.localPosition.x <= -4)
        {
            transform.localPosition = new Vector2(-4, transform.localPosition.y);
        }
        else if (transform.localPosition.y >= 5)
        {
            transform.localPosition = new Vector2(transform.localPosition.x, 5);
        }
        else if (transform.localPosition.y <= -5)
        {
            transform.localPosition = new Vector2(transform.localPosition.x, -5);
        }
    }
    public static float value;
    public static float Leftvalue;
    /// <summary>
    /// Times and Times2 are static and shared by all Player instances. They scale the sideways
    /// push, are kept between 0 and 0.7 while moving straight and are capped at 0.9 where used.
    /// </summary>
    public static float Times;
    public static float Times2;
    /// <summary>
    /// Times3 and Times4 ramp turning up while a turn input repeats and decay to zero while moving
    /// straight; both are capped at twice m_RotionSpeed.
    /// </summary>
    float Times3;
    float Times4;
    /// <summary>
    /// True allows one revive. Init and PlayerMoveInit set it and PlayerResurgence clears it.
    /// </summary>
    bool m_PlayerResurgence;
    bool openAudio;
    private int m_MaxBlood;
    #region 计算阴影夹角所用值
         Vector3 m_ShadowVe3;
    #endregion
         
    public override void OperationMode()
    {

        // Nothing moves once health is zero, so the dead craft does not drift.
        if (m_Hp > 0)
        {
            if (isForword)
            {
                // While moving straight, the turn ramps decay at 160 per second and the force
                // timers at 1 per second, so Times3 at 10 falls to zero in about 0.06 s. Clearing
                // the drifting clip lets the next driftingScound call restart it.
                Times3 = Mathf.Clamp(Times3 -= Time.fixedDeltaTime * 160f, 0, this.m_RotionSpeed * 2);
                Times4 = Mathf.Clamp(Times4 -= Time.fixedDeltaTime * 160f, 0, this.m_RotionSpeed * 2);
                Times2 = Mathf.Clamp(Times2 = Times2 - UnityEngine.Time.deltaTime, 0, 0.7f);
                Times = Mathf.Clamp(Times = Times - Time.deltaTime, 0, 0.7f);
                PlayMoveScoure();
                if (PlayerdriftingAudio.clip != null)
                {
                    PlayerdriftingAudio.clip = null;
                }
            }
            //给角色一直施加一个向前的力量
            UpdataForWard(transform, m_Speed);
            // isLeft selects RightRotate and isRight selects LeftRotate; at most one flag is true,
            // since each callback clears the other.
            if (isLeft)
            {
                RightRotate(transform, this.m_RotionSpeed);
            }
            if (isRight)
            {
                LeftRotate(transform, this.m_RotionSpeed);
            }
            // The shadow is the third child and follows MapManager.objs only while that is set.
            if (SignInstance<MapManager>._Inst.objs != null)
                CountShadow(transform, this.transform.GetChild(2).transform, SignInstance<MapManager>._Inst.objs.transform);
        }
    }
    /// <summary>
    /// 左键回掉
    /// </summary>
    public void LeftCallBack()
    {
        // Each left input call leaves straight mode and grows Times3 by 200 per fixed step and
        // Times2 by one frame's time. isForword is static and is shared by every instance.
        isForword = false;
        Times2 += Time.deltaTime;
        isLeft = true;
        isRight = false;
        Times3 = Mathf.Clamp(Times3 += Time.fixedDeltaTime * 200, 0, m_RotionSpeed * 2);
        driftingScound();
    }
    /// <summary>
    /// 右键回掉
    /// </summary>
    public void RightCallBack()
    {
        // Same as LeftCallBack for the other side, feeding Times4 and Times, which LeftRotate
        // reads.
        isForword = false;
        isLeft = false;
        isRight = true;
        Times4 = Mathf.Clamp(Times4 += Time.fixedDeltaTime * 200, 0, m_RotionSpeed * 2);
        Times += Time.deltaTime;
        driftingScound();
    }
    IEnumerator TrailRenderOpen()
    {
        // Waits 0.3 s so the craft has reached its start position before the trails grow to one
        // second.
        yield return new WaitForSeconds(0.3f);
        this.transform.GetChild(0).gameObject.GetComponent<TrailRenderer>().time = 1;
        this.transform.GetChild(1).gameObject.GetComponent<TrailRenderer>().time = 1;
        StopCoroutine("TrailRenderOpen");
    }
    /// <summary>
    /// 判断转与不转方向的bool
    /// </summary>
    public static bool isForword = true;
    bool isLeft = false;
    bool isRight = false;
    public void Start()
    {
        //开启尾焰
        this.transform.GetChild(0).gameObject.GetComponent<TrailRenderer>().time = 0.0f;
        this.transform.GetChild(1).gameObject.GetComponent<TrailRenderer>().time = 0.0f;
        StartCoroutine("TrailRenderOpen");
        transform.tag = "Player";
        //通过子节点来执行
        PlayerAudio = transform.GetComponent<AudioSource>();
        // The drifting sound plays on a child named Left, apart from the move loop on this
        // object's own source, so both can sound at once.
        PlayerdriftingAudio = transform.Find("Left").GetComponent<AudioSource>();
        m_Rig = GetComponent<Rigidbody2D>();
        Playerdrifting = Resources.Load<AudioClip>("AudioClip/Sound/drifting2");
        //获取爆炸特效
        if (transform.Find("Die") != null)
        {
            m_DieParSystem = transform.Find("Die").gameObject.GetComponent<ParticleSystem>();
        }
        //保存开始位置与开始坐标
        m_StartPosition = transform.position;
        m_StartRotion = transform.rotation;
        m_Mass = m_Rig.mass;
        //对玩家属性进行赋值
        Init();
        // Start position and rotation are saved before this move to the origin, so DieReset
        // returns the craft to its placed position, not to zero.
        transform.position = Vector3.zero;
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
    }
    private Vector3 m_resurgence;
    private Vector3 m_StartPosition;
    private Quaternion m_StartRotion;
    private Action mPlayerDieCallBack;
    private AudioSource PlayerAudio;
    private AudioSource PlayerdriftingAudio;
    public AudioClip PlayerClip;
    public AudioClip PlayerDie;
    public AudioClip Playerdrifting;
    public override void FixedUpdate()
    {
        // PlayerBase.FixedUpdate calls OperationMode, so all movement runs at the physics step.
        base.FixedUpdate();
    }
    /// <summary>
    /// 创建特效标识
    /// </summary>
    private ParticleSystem m_DieParSystem;
    /// <summary>
    /// 获得音源的资源
    /// </summary>
    /// <param name="clipMove"></param>
    public void PlayerAuido(AudioClip clipMove, AudioClip Die)
    {
        PlayerClip = clipMove;
        PlayerDie = Die;
    }
    /// <summary>
    /// 人物的音效
    /// </summary>
    public void PlayMoveScoure()
    {
        // Plays only when the music setting reads "2" and openAudio is set. The clip check keeps
        // the per-step calls from restarting the loop, and once DieScoure has swapped in the death
        // clip, the next call restarts it.
        if (SignInstance<SaveManager>._Inst.GetMusic == "2")
        {
            if (openAudio)
            {
                if (PlayerAudio.clip != PlayerClip)
                {
                    PlayerAudio.clip = PlayerClip;
                    PlayerAudio.Play();
                    PlayerAudio.loop = true;
                }

            }

        }
    }
    /// <summary>
    /// 人物漂移的声音
    /// </summary>
    public void driftingScound()
    {
        if (SignInstance<SaveManager>._Inst.GetMusic=="2")
        {
            // Uses the same clip check as the move loop. OperationMode clears this source's clip
            // while moving straight, so the next turn starts the drifting loop again.
            if (PlayerdriftingAudio.clip != Playerdrifting)
            {
                PlayerdriftingAudio.clip = Playerdrifting;
                PlayerdriftingAudio.Play();
                PlayerdriftingAudio.loop = true;
            }
        }

    }
    /// <summary>
    /// 人物死亡时的音效
    /// </summary>
    public void DieScoure()
    {
        if (SignInstance<SaveManager>._Inst.GetMusic == "2")
        {
            // Uses the move source, replacing the move clip with a one-shot death sound.
            PlayerAudio.clip = PlayerDie;
            PlayerAudio.loop = false;
            PlayerAudio.Play();
        }
    }
    /// <summary>
    /// 点乘计算得到垂直方向
    /// </summary>
    /// <param name="_dir"></param>
    /// <returns></returns>
    public static Vector2 GetVerticalDir(Vector2 _dir)
    {
        // Rotates the direction 90° counterclockwise and normalizes it, so (3, 4) gives (-0.8,
        // 0.6).
        return new Vector2(-_dir.y, _dir.x).normalized;
    }
}
