/*
 * An empty component: it adds no fields or behaviour to its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiHuPai : MonoBehaviour
{

}
