/*
 * Moves a transform directly, without physics: every frame it advances 5 units per second along
 * its up axis and, while A or D is held, turns about its forward axis.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        UpdataForWard(this.transform,5.0f);
        if (Input.GetKey(KeyCode.A))
        {
            // Turns 3 degrees per frame while held, so the turn rate depends on frame rate; A
            // calls m_RightMove and D calls m_LeftMove.
            m_RightMove(this.transform,3.0f);
        }
        if (Input.GetKey(KeyCode.D))
        {
            m_LeftMove(this.transform,3.0f);
        }
    }
    private void UpdataForWard(Transform player,float speed)
    {
        player.transform.position += player.transform.up * Time.deltaTime * speed;
    }
    private void m_LeftMove(Transform player,float speed)
    {
        player.transform.Rotate(-player.transform.forward * speed,Space.World);
    }
    private void m_RightMove(Transform player, float speed)
    {
        player.transform.Rotate(player.transform.forward * speed, Space.World);
    }
}
