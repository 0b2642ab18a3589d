using UnityEngine;

public class CameraController : MonoBehaviour
{    
    public GameObject player;
    public GameObject waterBar;
    public GameObject mailBox;
    Vector3 offset;
    float heightWaterBar;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
                              
    }

    void updateOffset()
    {
        // Holds only the camera's y and z distance from the player; the x part is always zero.
        offset = transform.position - new Vector3(transform.position.x, player.transform.position.y, player.transform.position.z);
    }
}
