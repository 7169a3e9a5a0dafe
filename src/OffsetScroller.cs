/*
 * Scrolls a mesh's material texture sideways while move is true; Combat clears move on each
 * background's first child for a fight and sets it again afterwards.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour
{
    public float scrolSpeed;
    private Material mat;
    public bool move;
    public bool rightToLeft;

    void Awake()
    {
        move = true;
        mat = GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        if(move) Scrolling();
    }

    public void Scrolling()
    {
        if (rightToLeft)
        {
            // The offset comes from Time.time, not a running sum: at speed 0.1 and 12 s it is 0.2,
            // and a paused scroll resumes at the current time's position.
            float scroll = Mathf.Repeat(Time.time * scrolSpeed, 1);
            Vector2 offset = new Vector2(scroll, 0f);
            mat.SetTextureOffset("_MainTex", offset);
        }
        else
        {
            // Negative values wrap into 0 to 1, so -1.2 becomes 0.8.
            float scroll = Mathf.Repeat(Time.time * -scrolSpeed, 1);
            Vector2 offset = new Vector2(scroll, 0f);
            mat.SetTextureOffset("_MainTex", offset);
        }
    }

    private void OnDisable()
    {
        mat.SetTextureOffset("_MainTex", Vector2.zero);
    }

    public bool Move
    { get { return move; } set { move = value; } }

}
