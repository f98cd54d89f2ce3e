/*
 * Defines the callback GameLogicMgr fires on a level win (code 1) or loss (code 0).
 */
using UnityEngine;

public delegate void EventHandler(Object sender, int e);
