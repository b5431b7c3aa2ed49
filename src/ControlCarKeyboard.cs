using UnityEngine;

/// <summary>
/// Start and Update have empty bodies.
/// </summary>
public class ControlCarKeyboard : MonoBehaviour
{    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
