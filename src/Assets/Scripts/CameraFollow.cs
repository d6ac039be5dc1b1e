/*
 * Moves the camera along x only, keeping its y and pinning z at -10. In Follow state it snaps each
 * frame to the player's x, clamped into clampXLeft..clampXRight. In any other state it slides
 * toward the player's x at speedEndWave units per second and returns to Follow once it arrives.
 * SetXClamp turns map bounds into those clamp limits using a view width that Awake picks from the
 * screen's aspect ratio.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    public CameState cameState;

    [SerializeField]
    private float speedEndWave;

    [SerializeField]
    private Transform left;

    [SerializeField]
    private Transform right;

    public PlayerController player;

    // For nomal position
    public float clampXLeft;
    public float clampXRight;

     // For fixed position / Control Clamp about the map
    public float xLeft;
    public float xRight;

    Transform m_Transform;

    // For set cam position distance
    public float distanceCam;

    void Awake()
    {
        instance = this;
        m_Transform = transform;

        // For change distance of All cam
        float screenRatio = (float)Screen.width / (float)Screen.height;
        // Example: 2340x1080 gives about 2.17, above 1.8, so distanceCam is 21.2; 1920x1080 gives
        // about 1.78 and takes 19.
        if(screenRatio > 1.8f) distanceCam = 21.2f; // for 19.5: 9
        else distanceCam = 19; // for 16: 9
    }

    void Start()
    {
        player = PlayerController.instance;
        // Start overwrites any inspector value with 100, so the right clamp stays 100 until
        // SetXClamp runs.
        clampXRight = 100;
    }

    void Update()
    {
        if(cameState == CameState.Follow)
        {
            float x = Mathf.Clamp(player.position.x, clampXLeft, clampXRight);
            m_Transform.position = new Vector3(x,m_Transform.position.y,-10); 
        }
        else
        {
            float x = Mathf.MoveTowards(m_Transform.position.x, player.position.x, speedEndWave * Time.deltaTime);
            m_Transform.position = new Vector3(x,m_Transform.position.y,-10);

            // Exact equality still ends the slide, because MoveTowards returns the target itself
            // once the remaining gap is within one step.
            if(x == player.position.x) cameState = CameState.Follow;
        }

    }

    public void SetXClamp(float minXClamp, float maxXClamp)
    {
        xLeft = minXClamp;
        xRight = maxXClamp;
        player.SetClampMove();

        // For auto scroll follow player
        clampXLeft = xLeft + distanceCam / 2;
        clampXRight = xRight - distanceCam / 2;
    }
}
