using UnityEngine;

public class LineColllider : MonoBehaviour
{
    public bool bTriggered;
    private bool bStartLine;

    // Start is called before the first frame update
    void Start()
    {
        // Any other tag leaves bStartLine false.
        if (this.gameObject.tag == "StartLine")
        {
            bStartLine = true;
        }else if (this.gameObject.tag == "FinishLine") {
            bStartLine = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider entering sets the flag. Nothing in this class ever clears it.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        bTriggered = true;      
        
    }
}
