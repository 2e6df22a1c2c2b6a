using UnityEngine;
using System.Collections.Generic;

public class uiUserItem : MonoBehaviour
{
    public void Hide() { }
    public void Hide(bool b) { }
    public void SetUser(byte idx) { }
    public void ShowUser(byte idx) { }
}
