using UnityEngine;
using System.Collections.Generic;

public class MsgItem : MonoBehaviour
{
    public void Show(object msg) { }
}
