using UnityEngine;
using System.Collections.Generic;

public class GiftItem : MonoBehaviour
{
    public void Show(ItemSrc item) { }
}
