using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved equipment record. Each instance starts with eight empty option slots, indexes 0 to 7.
/// </summary>
[System.Serializable]
public class BaseItem
{   
    // Data save
    public int typeItem;            // Loại đồ
    public int color;
    public int id;
    public string name;             // Tên đồ
    public string avatar;           // Hình ảnh
    public int level;               // cấp độ
    public int star;                // cấp sao
    public bool isSelect;           // Trang bị chưa
    public bool isLocked;           // đã khóa hay chưa
    public float damage;            
    public float armor;
    public float perIncHealth;
    public float perRateCrit;
    public float valueUpgrade;
    public float valueLevel;

    public int curExp;
    
    
    public float[] rateUpgradeReal;        // tỉ lệ nâng sao thực
    public float[] rateUpgradeFake;        // tỉ lệ nâng sao ảo
    public float[] priceSellStar;    // giá bán theo sao
   
    public int setItem;            // Id item item nếu thuộc set ; không thuộc set thì -1;


    public bool isNewItem;                      // Đồ mới chưa
    public List<Option> options = new List<Option>();
    
    public BaseItem()
    {
        id = 0;
        for(int i = 0; i < 8; i++)
        {
            // Slots are pre-filled so AddOption can write by index.
            options.Add(new Option(string.Empty, string.Empty, i, 0, 0));
        }
    }

    public void AddOption(Option option)
    {
        // option.index must be 0 to 7, or this throws ArgumentOutOfRangeException. Fields are
        // copied into the existing slot, so the slot keeps its own index.
        options[option.index].value = option.value;
        options[option.index].name = option.name;
        options[option.index].unit = option.unit;
        options[option.index].valueUpgrade = option.valueUpgrade;
    }

    public void UpgradeOption()
    {
        for(int i = 0; i < options.Count; i++)
        {
            // Only slots with a non-zero value are upgraded, so empty slots stay empty.
            if(options[i].value != 0) options[i].Upgrade();
        }
    }

   
}
