/*
 * Spins the object about z at speedRotation degrees per second, skipping any frame where the
 * zero-radius check at groundCheck finds a collider on grLayerMask.
 */
using UnityEngine;

public class BombObject : MonoBehaviour
{
    [SerializeField]
    private Transform groundCheck;
    [SerializeField]
    private LayerMask grLayerMask;
    [SerializeField]
    private float speedRotation = 50;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        var ground = Physics2D.OverlapCircle(groundCheck.position,0,grLayerMask);
        if (ground != null)
        {
            return;
        }
        transform.Rotate(Vector3.forward * speedRotation * Time.deltaTime);
    }
}
