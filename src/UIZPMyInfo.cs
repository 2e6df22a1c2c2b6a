using UnityEngine;
using System.Collections.Generic;

public class UIZPMyInfo : MonoBehaviour
{
    public void SetMoney(long money) { }
}
