using UnityEngine;
using System.Collections.Generic;

public class Majiang : MonoBehaviour
{
    public event MjClick eventPai;
    public bool EventsEnable { get; set; }
    public byte Huase { get; set; }
    public bool ISelected { get; set; }
    public Vector3 LocalPos { get; set; }
    public void MoveBack(float time) { }
    public void MoveTo(Transform from, Transform to, float time) { }
    public void MoveTo(Vector3 pos, float time) { }
    public void MoveTo(Vector3 pos, Vector3 scale, float time) { }
    public byte Owner { get; set; }
    public byte PaiVal { get; set; }
    public void PlayAni(MjAni ani, bool b) { }
    public void SetLaizi(List<byte> laiziArr, List<byte> gangArr) { }
    public void SetLocalPos(Vector3 pos) { }
    public void SetParent(Transform parent) { }
    public bool To2D { get; set; }
    public bool To3D { get; set; }
    public bool TurnRound { get; set; }
    public bool Visible { get; set; }
}
