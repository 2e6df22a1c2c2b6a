/*
 * One tile: the prefab "Majiang" with its body, the child "mj", whose renderer shows the face or
 * the back. A hidden tile is an inactive object and lies face down when shown again, until a value
 * is set (unless it is turned round) or it is turned up. Taps and hovers reach eventPai only while
 * EventsEnable is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LTClient;

public class Majiang : MonoBehaviour
{
    [SerializeField]
    private Transform mj;
    [SerializeField]
    private Renderer face;

    public event MjClick eventPai;
    public bool EventsEnable { get; set; }

    private byte paiVal;
    private bool faceUp;
    private bool selected;
    private bool to2D, to3D, turnRound;
    private Vector3 localPos;
    private Color normalColor = Color.white;
    private Coroutine moving;

    // 立起、躺下（正面朝上）、扣下、背对
    static readonly Quaternion rotStand = Quaternion.identity;
    static readonly Quaternion rotLay = Quaternion.Euler(-90f, 0f, 0f);
    static readonly Quaternion rotDown = Quaternion.Euler(90f, 0f, 0f);
    static readonly Quaternion rotBack = Quaternion.Euler(0f, 180f, 0f);
    static readonly Vector3 liftPos = new Vector3(0f, 0.1f, 0f);

    public byte PaiVal
    {
        get { return paiVal; }
        set
        {
            paiVal = value;
            faceUp = !turnRound;
            ShowFace();
        }
    }

    /// <summary>Suit 2, 3 or 4: the tens of the value, with 40 counted among the 30s.</summary>
    public byte Huase
    {
        get { return (byte)(paiVal == 40 ? 3 : paiVal / 10); }
    }

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set
        {
            if (!value)
                Turn(false, rotDown);
            gameObject.SetActive(value);
        }
    }

    /// <summary>Upright in the own hand, face to the player; shows the tile.</summary>
    public bool To2D
    {
        get { return to2D; }
        set
        {
            to2D = value;
            if (value)
            {
                Visible = true;
                Turn(true, rotStand);
            }
        }
    }

    /// <summary>Laid down on the table, face up.</summary>
    public bool To3D
    {
        get { return to3D; }
        set
        {
            to3D = value;
            if (value)
                Turn(true, rotLay);
        }
    }

    /// <summary>Face down (true) or face up (false).</summary>
    public bool TurnRound
    {
        get { return turnRound; }
        set
        {
            turnRound = value;
            Turn(!value, value ? rotDown : rotLay);
        }
    }

    /// <summary>Lifted out of the row.</summary>
    public bool ISelected
    {
        get { return selected; }
        set
        {
            selected = value;
            mj.localPosition = value ? liftPos : Vector3.zero;
        }
    }

    public byte Owner { get; set; }

    /// <summary>The tile's place in its row; MoveBack returns there.</summary>
    public Vector3 LocalPos
    {
        get { return localPos; }
        set
        {
            localPos = value;
            transform.localPosition = value;
        }
    }

    public Color NormalColor
    {
        get { return normalColor; }
    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent, false);
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        // a name of its own among the row's tiles, so that a tap can name it
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i) == transform)
                gameObject.name = "Majiang" + i;
    }

    public void SetLocalPos(Vector3 pos)
    {
        Stop();
        transform.localPosition = pos;
    }

    public void MoveTo(Vector3 pos, float time)
    {
        Move(pos, transform.localRotation, transform.localScale, time);
    }

    public void MoveTo(Vector3 pos, Vector3 scale, float time)
    {
        Move(pos, Quaternion.identity, scale, time);
    }

    /// <summary>From the pose of from (null: where it is) to the pose of to.</summary>
    public void MoveTo(Transform from, Transform to, float time)
    {
        Transform parent = transform.parent;
        Vector3 pos = parent.InverseTransformPoint(to.position);
        Quaternion rot = Quaternion.Inverse(parent.rotation) * to.rotation;
        Vector3 scale = to.localScale;
        if (from != null)
        {
            Stop();
            transform.position = from.position;
            transform.rotation = from.rotation;
            transform.localScale = from.localScale;
        }
        Move(pos, rot, scale, time);
    }

    public void MoveBack(float time)
    {
        Move(localPos, Quaternion.identity, Vector3.one, time);
    }

    public void PlayAni(MjAni ani, bool b)
    {
        switch (ani)
        {
            case MjAni.mjStandAni:
            case MjAni.mjStandBigAni:
            case MjAni.mjhuanpaiStandAni:
                Turn(true, rotStand);
                break;
            case MjAni.mjStandAni1:
                Turn(false, rotBack);
                break;
            case MjAni.mjPupai:
                Turn(false, rotDown);
                break;
            case MjAni.mjDaopai:
                Turn(true, rotLay);
                break;
            case MjAni.mjMoveBeg:
                mj.localPosition = liftPos;
                break;
            case MjAni.mjMoveEnd:
                mj.localPosition = Vector3.zero;
                break;
        }
    }

    /// <summary>Laizi tiles and laizi-gang tiles keep their own colour.</summary>
    public void SetLaizi(List<byte> laiziArr, List<byte> gangArr)
    {
        if (laiziArr.Contains(paiVal))
            normalColor = Color.yellow;
        else if (gangArr.Contains(paiVal))
            normalColor = new Color(1f, 0.6f, 0.4f);
        else
            normalColor = Color.white;
        Paint(normalColor);
    }

    public void Paint(Color color)
    {
        face.material.color = color;
    }

    // NGUI
    void OnClick()
    {
        if (EventsEnable && eventPai != null)
            eventPai(this, 0);
    }

    void OnHover(bool isOver)
    {
        if (EventsEnable && eventPai != null)
            eventPai(this, isOver ? 1 : 2);
    }

    void Turn(bool up, Quaternion rot)
    {
        faceUp = up;
        mj.localRotation = rot;
        ShowFace();
    }

    void ShowFace()
    {
        face.material.mainTexture = MjFace.Get(faceUp ? MjFace.Name(paiVal) : MjFace.Back);
    }

    void Stop()
    {
        if (moving != null)
            StopCoroutine(moving);
        moving = null;
    }

    void Move(Vector3 pos, Quaternion rot, Vector3 scale, float time)
    {
        Stop();
        if (time > 0 && gameObject.activeInHierarchy)
            moving = StartCoroutine(Moving(pos, rot, scale, time));
        else
            Place(pos, rot, scale);
    }

    IEnumerator Moving(Vector3 pos, Quaternion rot, Vector3 scale, float time)
    {
        Vector3 fpos = transform.localPosition;
        Quaternion frot = transform.localRotation;
        Vector3 fscale = transform.localScale;
        float bTime = Time.time;
        while (Time.time - bTime < time)
        {
            float t = (Time.time - bTime) / time;
            transform.localPosition = Vector3.Lerp(fpos, pos, t);
            transform.localRotation = Quaternion.Slerp(frot, rot, t);
            transform.localScale = Vector3.Lerp(fscale, scale, t);
            yield return null;
        }
        Place(pos, rot, scale);
        moving = null;
    }

    void Place(Vector3 pos, Quaternion rot, Vector3 scale)
    {
        transform.localPosition = pos;
        transform.localRotation = rot;
        transform.localScale = scale;
    }
}
