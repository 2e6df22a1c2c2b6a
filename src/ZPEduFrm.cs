using UnityEngine;
using System.Collections.Generic;

public class ZPEduFrm : MonoBehaviour
{
    public void Hide() { }
    public void Show(int idx) { }
}
