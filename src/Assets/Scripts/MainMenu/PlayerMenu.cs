/*
 * Shows the player model in the main menu with only the sword and armour meshes that match the
 * equipped items, and lets the user spin the model around its up axis by dragging with the mouse.
 * Start applies the equipment once, and UpdateSwordObj and UpdateArmorSet are public so they can
 * be run again when the equipment changes. A press on the model's collider starts a drag, Update
 * turns mouse movement into rotation, and releasing the left button ends the drag.
 */
using System;
using UnityEngine;

[Serializable]
public class ListSetMesh
{
    public GameObject[] meshs;
}

public class PlayerMenu : MonoBehaviour
{
    [SerializeField] private ListSetMesh[] listSetMeshes;

    [SerializeField] private Transform[] listSwordObj;

    [SerializeField] private Material armorMaterial;

    [SerializeField] private Texture[] listTextureArmor;
    
    [SerializeField] private Material eyeMaterial;

    [SerializeField] private Texture[] listTextureEyes;
    
    private Transform m_Transform;
    private Transform cam_Transform;

    private bool isPress;
    
    [SerializeField]
    private float speedRotate = 0.5f;
    private Vector3 mPosDelta = Vector3.zero;
    private Vector3 mPrevPos = Vector3.zero;

    private void Awake()
    {
        m_Transform = transform;
        cam_Transform = Camera.main.transform;
    }
    
    private void Start()
    {
        UpdateSwordObj();
        UpdateArmorSet();
    }

    private void Update()
    {
        if (isPress)
        {
            mPosDelta = (Input.mousePosition - mPrevPos) * speedRotate;
            
            // Rotation is applied only while the model's up axis is within 90 degrees of world up.
            if (Vector3.Dot(m_Transform.up, Vector3.up) >= 0f)
            {
                // Only the part of the drag along the camera's right axis turns the model. For
                // example, a 10-pixel move with speedRotate 0.5 gives 5, so the model turns -5
                // degrees around its up axis.
                m_Transform.Rotate(m_Transform.up, -Vector3.Dot(mPosDelta, cam_Transform.right), Space.World);
            }
            
            mPrevPos = Input.mousePosition;

            if (Input.GetMouseButtonUp(0))
            {
                isPress = false;
            }
        }
    }

    private void OnMouseDown()
    {
        isPress = true;
        mPrevPos = Input.mousePosition;
    }

    public void UpdateSwordObj()
    {
        for (int i = 0; i < listSwordObj.Length; i++)
        {
            listSwordObj[i].gameObject.SetActive(false);
        }
        // The sword's color value is the index into listSwordObj, so it must be within the array's
        // bounds.
        listSwordObj[ItemsManager.instance.curSword.color].gameObject.SetActive(true);
    }

    public void UpdateArmorSet()
    {
        for (int i = 0; i < listSetMeshes.Length; i++)
        {
            for (int j = 0; j < listSetMeshes[i].meshs.Length; j++)
            {
                listSetMeshes[i].meshs[j].SetActive(false);
            }
        }

        var color = ItemsManager.instance.curArmor.color;

        int index;
        // Colors 0–5 share the first mesh set and differ only by armour texture. Higher colors
        // pick a mesh set instead, e.g. color 6 gives set 1 and color 7 gives set 2.
        if (color < 6)
        {
            armorMaterial.SetTexture("_MainTex", listTextureArmor[color]);
            index = 0;
        }
        else
        {
            index = color - 5;
        }

        for (int i = 0; i < listSetMeshes[index].meshs.Length; i++)
        {
            listSetMeshes[index].meshs[i].SetActive(true);
        }
        
        // The eye texture follows the mesh set index, not the color, so every color below 6 uses
        // eye texture 0.
        eyeMaterial.SetTexture("_MainTex", listTextureEyes[index]);
    }
}
