using UnityEngine;

/// <summary>
/// Keeps this object facing the main camera.
/// </summary>
public class BillBoard : MonoBehaviour
{
    private Camera camera;
    // Start is called before the first frame update
    void Start()
    {
        camera = Camera.main;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.LookAt(camera.transform);
    }
}
