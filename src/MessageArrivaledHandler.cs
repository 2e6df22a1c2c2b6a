/*
 * Callback type that receives one arrived message as a MessageDate.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void MessageArrivaledHandler(MessageDate msg);
