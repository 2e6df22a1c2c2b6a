using UnityEngine;
using System.Collections.Generic;

public class UIFrmGameChat : MonoBehaviour
{
    public void NoChat(int type, Player p) { }
    public static UIFrmGameChat Self { get; set; }
}
