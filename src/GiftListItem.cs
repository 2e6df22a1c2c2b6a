using UnityEngine;
using System.Collections.Generic;

public class GiftListItem : MonoBehaviour
{
    public void Show(GiftList g) { }
}
