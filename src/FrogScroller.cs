using UnityEngine;

public class FrogScroller : MonoBehaviour {
    public float speed;
    private Vector2 startPos;

    // Use this for initialization
    void Start () {
        startPos = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        // Moves left and wraps every 16 units back to the start position.
        float offset = Mathf.Repeat(Time.time * speed, 16);
        transform.position = startPos + Vector2.left * offset;
	}
}
