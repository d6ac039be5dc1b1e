/*
 * Applies the equipped items' looks to the player model: at start it shows the armor set and sword
 * picked by ItemsManager color values and tints the slash materials and hit particles to match,
 * and PlaySlash fires slash effects from animation events.
 */
using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
    [SerializeField] Animator[] attackAnim;
    [SerializeField] Texture[] listTextureSlash;
    [SerializeField] Material[] listSlashMaterial;
    [SerializeField] Color[] listColorHitSlash;
    [SerializeField] ParticleSystem[] listParticleHitSlash;
    [SerializeField] Transform[] listSwordObj;
    [SerializeField] ListSetMesh[] listSetMeshes;

    // Start is called before the first frame update
    void Start()
    {
        UpdateArmorSet();

        // The sword color indexes listSwordObj, listTextureSlash and listColorHitSlash alike, so
        // all three need an entry for every color in use.
        int index = ItemsManager.instance.curSword.color;
        for (int i = 0; i < listSwordObj.Length; i++) {
            listSwordObj[i].gameObject.SetActive(false);
        }
        listSwordObj[index].gameObject.SetActive(true);
        for (int i = 0; i < listSlashMaterial.Length; i++) {
            // Every slash material gets the same texture, chosen by the sword color.
            listSlashMaterial[i].SetTexture(Shader.PropertyToID("_MainTex"), listTextureSlash[index]);
        }

        for (int i = 0; i < listParticleHitSlash.Length; i++) {
            var main = listParticleHitSlash[i].main;
            main.startColor = listColorHitSlash[index];
        }
    }

    public void PlaySlash (int index) { //AnimationEvent
        attackAnim[index].Play("Slash" + index, 0, 0f);
    }

    public void UpdateArmorSet () {
        // All sets are hidden first, so calling this again after an armor change leaves just one
        // set shown.
        for (int i = 0; i < listSetMeshes.Length; i++) {
            for (int j = 0; j < listSetMeshes[i].meshs.Length; j++) {
                listSetMeshes[i].meshs[j].gameObject.SetActive(false);
            }
        }
        int curArmorSet = 0;
        int index = ItemsManager.instance.curArmor.color;
        // Colors below 6 all use set 0, and higher colors use set color - 5; for example color 6
        // shows set 1 and color 7 set 2.
        if (index < 6) {
            curArmorSet = 0;
        } else {
            curArmorSet = index - 5;
        }
        for (int i = 0; i < listSetMeshes[curArmorSet].meshs.Length; i++) {
            listSetMeshes[curArmorSet].meshs[i].gameObject.SetActive(true);
        }
    }
}
