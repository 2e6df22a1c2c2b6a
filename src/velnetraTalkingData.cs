using UnityEngine;
using System.Collections.Generic;

public class velnetraTalkingData
{
    public static velnetraTalkingData Self { get; set; }
    public void SetUserEvent(UserWant want, Player p, object extra, string desc) { }
}
