using UnityEngine;
using System.Collections.Generic;

public class InputAccVal : MonoBehaviour
{
    public void EndPos() { }
    public void UpdatePos() { }
}
