/*
 * One named stat with a unit, a slot index and a float value. The constructor takes whole numbers.
 * Upgrade adds valueUpgrade once per call: value 10 with valueUpgrade 2 becomes 12, then 14.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Option
{
     public string name;
     public string unit;
     public int index;
     public float value;
     public float valueUpgrade;


     public Option(string name, string unit, int index, int value , int valueUpgrade)
     {
         this.name = name;
         this.unit = unit;
         this.index = index;
         this.value = value;
         this.valueUpgrade = valueUpgrade;
     }

     public void Upgrade()
     {
         value += valueUpgrade;
         
     }
}
