using UnityEngine;
using System.Collections.Generic;

public class uiGameOper : MonoBehaviour
{
    public void CheckOper(bool b, byte pai) { }
    public void DaojishiOver() { }
    public void Hide() { }
    public void HideShowTing() { }
    public static uiGameOper Self { get; set; }
    public void showTingArr(List<byte> pais) { }
    public void ShowTingBtn(bool b) { }
}
