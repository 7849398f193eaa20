/*
 * Static values shared across scripts for the whole run. CarUserControl adds each gain in furthest
 * distance to overall.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticVariables
{
    public static int coins=0;
    public static List<string> cars = new List<string>();
    public static List<string> levels = new List<string>();
    public static List<int> iapPurchased = new List<int>(); 
    public static bool earlySupporter = false;
    public static float overall = 0f;
}
