/*
 * Holds armor entries in a serializable list. GetSelectedArmor returns the first entry with
 * isSelect set, or a new default BaseItem when none is selected, so callers never get null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListArmor
{
    public List<BaseItem> listArmors;
    // Init
    public ListArmor()
    {
        listArmors = new List<BaseItem>();
    }

    // Add armor
    public void AddArmor(BaseItem armor)
    {
        
        listArmors.Add(armor);
    }

    // Return armor being selected
    public BaseItem GetSelectedArmor()
    {
        for(int i = 0; i < listArmors.Count; i++)
        {
            if(listArmors[i].isSelect)
            {
                return listArmors[i];
            }
        }

        return new BaseItem();
    }
}
