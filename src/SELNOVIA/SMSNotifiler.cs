namespace SELNOVIA
{
    using UnityEngine;

    /// <summary>
    /// Shows the task messages, one log line each.
    /// </summary>
    public class SMSNotifiler : MonoSingletions<SMSNotifiler>
    {
        public void Show(string msg)
        {
            Debug.Log("SMS: " + msg);
        }
    }
}
