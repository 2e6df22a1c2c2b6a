using UnityEngine;
using System.Collections.Generic;

public class SendGiftItem : MonoBehaviour
{
    public void Show(object g) { }
}
