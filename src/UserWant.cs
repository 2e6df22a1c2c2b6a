/*
 * Event kinds that velnetraTalkingData.SetUserEvent writes into its log line.
 */
using UnityEngine;
using System.Collections.Generic;

public enum UserWant
{
    Game = 0,
    Lbs = 1,
    OtherBtn = 2,
}
