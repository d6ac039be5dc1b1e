/*
 * Collects sword entries in a serializable list. GetSelectedSword returns the first entry whose
 * isSelect is true; with none, it returns a new default BaseItem.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListSword
{
    public List<BaseItem> listSwords;
    // Init
    public ListSword()
    {
        listSwords = new List<BaseItem>();
    }

    // Add sword
    public void AddSword(BaseItem sword)
    {
        
        listSwords.Add(sword);
    }

    // Return sword being selected
    public BaseItem GetSelectedSword()
    {
        for(int i = 0; i < listSwords.Count; i++)
        {
            if(listSwords[i].isSelect)
            {
                return listSwords[i];
            }
        }

        return new BaseItem();
    }
}
