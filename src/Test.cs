/*
 * Makes this object follow the player: each physics step it moves toward player.position minus
 * offset and turns to face the player, easing by deltaTime times 2, which is about 4% per 0.02 s
 * step.
 */
using UnityEngine;


public class Test : SignInstance<Test>
{
    public Transform player;
    public Vector3 offset;
    public Transform PlayerBody;

    public override void Awake()
    {
        base.Awake();
    }
    void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, player.position - offset, Time.deltaTime * 2);
        var quaternion = Quaternion.LookRotation(player.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, Time.deltaTime * 2);
    }
}
