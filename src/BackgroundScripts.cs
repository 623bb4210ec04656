/*
 * Gives parallax by moving the background horizontally by one fifth of the main camera's x
 * movement since Start; for example, a camera shift of 10 units moves it 2.
 */
using UnityEngine;
using BRITEVEX.Contans;
public class BackgroundScripts : MonoBehaviour
{
    public float a;
    public float h;
    private Vector2 tempPos;
    private float temCamera;
    void Start()
    {
        temCamera = Camera.main.transform.position.x;
        tempPos = transform.position;
    }
    void LateUpdate()
    {
        float tempCam = Camera.main.transform.position.x - temCamera;
        float tempBackGround = tempPos.x + (tempCam / 5);
        // Lerp with t = 1 returns the target, so this sets the position directly with z at 0.
        transform.position = Vector3.Lerp(transform.position, new Vector3(tempBackGround, transform.position.y, 0), 1);
    }
}
