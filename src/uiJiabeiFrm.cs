using UnityEngine;
using System.Collections.Generic;

public class uiJiabeiFrm : MonoBehaviour
{
    public void Hide() { }
    public void Show() { }
}
