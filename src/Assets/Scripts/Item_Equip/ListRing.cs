/*
 * Stores ring entries in a serializable list. GetSelectedRing gives the earliest entry marked
 * isSelect, or a new BaseItem with default values if no entry is marked.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListRing
{
        public List<BaseItem> listRings;
    // Init
    public ListRing()
    {
        listRings = new List<BaseItem>();
    }

    // Add ring
    public void AddRing(BaseItem ring)
    {
        
        listRings.Add(ring);
    }

    // Return ring being selected
    public BaseItem GetSelectedRing()
    {
        for(int i = 0; i < listRings.Count; i++)
        {
            if(listRings[i].isSelect)
            {
                return listRings[i];
            }
        }

        return new BaseItem();
    }
}
