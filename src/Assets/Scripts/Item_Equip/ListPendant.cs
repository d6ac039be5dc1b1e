/*
 * Keeps pendant entries in a serializable list. GetSelectedPendant scans in order and returns the
 * first with isSelect true, falling back to a freshly built BaseItem.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListPendant
{
    public List<BaseItem> listPendants;
    // Init
    public ListPendant()
    {
        listPendants = new List<BaseItem>();
    }

    // Add pendant
    public void AddPendant(BaseItem pendant)
    {
        
        listPendants.Add(pendant);
    }

    // Return pendant being selected
    public BaseItem GetSelectedPendant()
    {
        for(int i = 0; i < listPendants.Count; i++)
        {
            if(listPendants[i].isSelect)
            {
                return listPendants[i];
            }
        }

        return new BaseItem();
    }
}
