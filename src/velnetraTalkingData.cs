using UnityEngine;

/// <summary>
/// 统计: the analytics service is not here; a log line stands for each event
/// </summary>
public class velnetraTalkingData
{
    private static velnetraTalkingData self = new velnetraTalkingData();
    public static velnetraTalkingData Self { get { return velnetraTalkingData.self; } }

    public void SetUserEvent(UserWant want, Player p, object extra, string desc)
    {
        Debug.Log("talkingdata " + want + " " + (p != null ? p.Uid : 0) + " " + desc);
    }
}
