using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This is the shared player component. FixedUpdate drives OperationMode, and trigger entries are
/// routed to OnCollisionEnters.
/// </summary>
[System.Serializable]
public abstract class PlayerBase : MonoBehaviour
{
	[Header("人物ID")]
	public int m_Id;
	[Header("皮肤")]
	public int m_SkinID;
	[Header("速度")]
	public float m_Speed;
	[Header("旋转速度")]
	public float m_RotionSpeed;
	[Header("血量")]
	public int m_Hp;
	[Header("分数")]
	public int m_Grade;
	[Header("人物类型")]
	public PlayerType m_PlayerType;
	[Header("刚体")]
	public Rigidbody2D m_Rig;
	[Header("质量")]
	public float m_Mass;
	[Header("半径")]
	public float m_radius;

	/// <summary>
	/// 玩家初始化属性
	/// </summary>
	public abstract void Init();
	/// <summary>
	/// 玩家一直向前移动
	/// </summary>
	public abstract void UpdataForWard(Transform transform, float speed);
	/// <summary>
	/// 左右旋转
	/// </summary>
	public abstract void LeftRotate(Transform transform, float speed);
	public abstract void RightRotate(Transform transform, float speed);
	/// <summary>
	/// 玩家碰撞
	/// </summary>
	/// <param name="collision"></param>
	public abstract void OnCollisionEnters(Collider2D collision);
	/// <summary>
	/// 玩家死亡
	/// </summary>
	/// <returns></returns>
	public abstract bool Die();
	/// <summary>
	/// 玩家操作方式
	/// </summary>
	/// <returns></returns>
	public abstract void OperationMode();
	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="id"></param>
	/// <param name="skinid"></param>
	/// <param name="speed"></param>
	/// <param name="hp"></param>
	/// <param name="grade"></param> 
	/// <param name="m_PlayerTypes"></param>
	public PlayerBase(int id, int skinid, float speed, int hp, int grade, PlayerType m_PlayerTypes)
	{
		m_Id = id;
		m_SkinID = skinid;
		m_Speed = speed;
		m_Hp = hp;
		m_Grade = grade;
		m_PlayerType = m_PlayerTypes;
	}

	/// <summary>
	/// Movement and steering run here at the fixed physics rate, which is why subclasses mix
	/// Time.deltaTime and fixedDeltaTime.
	/// </summary>
	public virtual void FixedUpdate()
	{
		OperationMode();
	}
	/// <summary>
	/// 为玩家赋值
	/// </summary>
	/// <param name="id"></param>
	/// <param name="skinid"></param>
	/// <param name="speed"></param>
	/// <param name="hp"></param>
	/// <param name="grade"></param> 
	/// <param name="m_PlayerTypes"></param>
	/// <param name="rotionSpeed"></param>
	public virtual void PlayerMent(int id, int skinid, float speed, int hp, int grade, PlayerType m_PlayerTypes, float rotionSpeed)
	{
		m_Id = id;
		m_SkinID = skinid;
		m_Speed = speed;
		m_Hp = hp;
		m_Grade = grade;
		m_PlayerType = m_PlayerTypes;
		m_RotionSpeed = rotionSpeed;
	}

	/// <summary>
	/// 执行碰撞函数
	/// </summary>
	/// <param name="collision"></param>
	public virtual void OnTriggerEnter2D(Collider2D collision)
	{
		OnCollisionEnters(collision);
	}
}
