using UnityEngine;
using System.Collections.Generic;

public class giftrec
{
    public string id;
    public string num;
}
