/*
 * Fills and shows the result popup after an item gains a star: the star row, the icon, the level
 * cap before and after, the main stat before and after, and the non-zero extra options. OnEnable
 * locks closing and starts a coroutine that lifts the lock two seconds later, so CloseThis does
 * nothing until then. SetValuePopUp reads the item as it is after the upgrade and gets each
 * "before" figure by subtracting valueUpgrade from the current stat.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIEvolveSuccess : MonoBehaviour
{
    [SerializeField]
    private Transform starTitle;

    [SerializeField]
    private Image imgItem;

    [SerializeField]
    private Transform starImg;

    [SerializeField]
    private Text txtNameValue;

    [SerializeField]
    private Text txtLevelBefore;

    [SerializeField]
    private Text txtLevelAfter;

    [SerializeField]
    private Text txtValueBefore;

    [SerializeField]
    private Text txtValueAfter;

    [SerializeField]
    private Text txtOptions;

    [SerializeField]
    private Transform arrows;

    /// <summary>
    /// Read by CloseThis; cleared on every enable and set by CanClosePopUp.
    /// </summary>
    private bool canClose = false;

    private void OnEnable()
    {
        canClose = false;

        StartCoroutine(CanClosePopUp());
    }

    IEnumerator CanClosePopUp()
    {
        // Unity stops coroutines when the object is deactivated, so each reopening starts a fresh
        // two-second wait.
        yield return new WaitForSeconds(2f);
        canClose = true;
    }

    public void SetValuePopUp(BaseItem item)
    {
        for (int i = 0; i < 5; i++)
        {
            starTitle.GetChild(i).gameObject.SetActive(false);
        }
        // star is 1-based: a 3-star item turns on child index 2. A star of 0 or above 5 gives an
        // index outside the five children.
        starTitle.GetChild(item.star - 1).gameObject.SetActive(true);
        imgItem.sprite = PlayerProfile.GetItemIcon(item.avatar);
        for (int i = 0; i < 5; i++)
        {
            starImg.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < item.star; i++)
        {
            starImg.GetChild(i).gameObject.SetActive(true);
        }
        // The cap before uses entry star-1 and the cap after uses entry star, so the array needs
        // at least star+1 entries.
        txtLevelBefore.text = ConstManager.CRAFT_MAX_LEVEL_STAR[item.star - 1] + "";
        txtLevelAfter.text = ConstManager.CRAFT_MAX_LEVEL_STAR[item.star] + "";
        // typeItem is 1-based here, so the label array is read at typeItem-1.
        txtNameValue.text = ConstManager.DATA_DES_VALUE_MAIN[item.typeItem - 1] + ".";
        // Any typeItem not listed leaves both value texts as they were last set.
        switch (item.typeItem)
        {
            case ConstManager.KIND_SWORD:
                // Example: damage 120 with valueUpgrade 20 shows "100" before and "120" after.
                txtValueBefore.text = (item.damage - item.valueUpgrade) + "";
                txtValueAfter.text = item.damage + "";
                break;
            case ConstManager.KIND_ARMOR:
                txtValueBefore.text = (item.armor - item.valueUpgrade) + "";
                txtValueAfter.text = item.armor + "";
                break;
            case ConstManager.KIND_RING:
                txtValueBefore.text = (item.perRateCrit - item.valueUpgrade) + "%";
                txtValueAfter.text = item.perRateCrit + "%";
                break;
            case ConstManager.KIND_PENDANT:
                txtValueBefore.text = "+" + (item.perIncHealth - item.valueUpgrade) + "%";
                txtValueAfter.text = "+" + item.perIncHealth + "%";
                break;
        }
        int countOption = 0;
        string exOption = string.Empty;
        // Options whose value is 0 are skipped. Each kept option adds one upper-cased line and is
        // counted once.
        for (int i = 0; i < item.options.Count; i++)
        {
            if (item.options[i].value != 0)
            {
                exOption += item.options[i].name.ToUpper() + " " + item.options[i].value + item.options[i].unit.ToUpper() + "\n";
                countOption++;
            }
        }
        // There are three arrow slots. Each counted option lights one, so more than three non-zero
        // options would ask for a child that is not there.
        for (int i = 0; i < 3; i++)
        {
            arrows.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < countOption; i++)
        {
            arrows.GetChild(i).gameObject.SetActive(true);
        }
        txtOptions.text = exOption;
    }

    public void CloseThis()
    {
        if (canClose)
            this.gameObject.SetActive(false);
    }
}
