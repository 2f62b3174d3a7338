/*
 * While any collider is inside its trigger, it tints the object's material to tmpMat's colour and
 * sets entered for other scripts. On exit it restores mat's colour.
 */
using TMPro;
using UnityEngine;

public class MakeItemIteractible : MonoBehaviour
{
    public GameObject player;

    public Material mat;
    private Material actualMat;
    public Material tmpMat;
    public float radiusForInteraction = 3f;

    SphereCollider detectionCollider;

    public bool entered;
    // Start is called before the first frame update
    void Start()
    {
        actualMat = gameObject.GetComponent<Renderer>().material;
        detectionCollider = GetComponent<SphereCollider>();
        entered = false;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 1, 0, 0.3f);
        Gizmos.DrawSphere(transform.position, radiusForInteraction);
    }

    private void OnTriggerEnter(Collider other)
    {
        entered = true;
        actualMat.color = tmpMat.color;
    }

    private void OnTriggerExit(Collider other)
    {
        entered = false;
        actualMat.color = mat.color;
    }

    // Update is called once per frame
    void Update()
    {
        // Copying the radius each frame keeps the trigger the same size as the gizmo sphere when
        // the value is changed at runtime.
        detectionCollider.radius = radiusForInteraction;
    }
}
