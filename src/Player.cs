using UnityEngine;

/// <summary>
/// Has no behaviour; the empty methods only keep Unity's default template.
/// </summary>
public class Player : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
