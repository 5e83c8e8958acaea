using UnityEngine;

/// <summary>
/// Sits beside the chest's Animator; Init restarts the opening animation.
/// </summary>
public class AwardAnimatorFinish : MonoBehaviour
{
    public void Init()
    {
        GetComponent<Animator>().Rebind();
    }
}
