/*
 * Moves theplane in a straight line from startpoint to endpoint over fTravelTime seconds, then
 * sends it back to startpoint and repeats.
 */
using UnityEngine;


public class PlaneManager : MonoBehaviour
{
    
    public GameObject theplane;
    public Transform startpoint;
    public Transform endpoint;
    float fStartTime;
    public float fTravelTime;
    
    void Start()
    {
        fStartTime = Time.time;
    }


    // Update is called once per frame
    void Update()
    {
        float eltime = Time.time - fStartTime;
        if (eltime <= 0) return;
        
            
        float fraction = eltime / fTravelTime;
        Vector3 pos = Vector3.Lerp(startpoint.position, endpoint.position, fraction);
        // With fTravelTime at 10, the plane is halfway at 5 seconds and restarts from startpoint
        // at 9.9 seconds.
        if (fraction >= 0.99f)
        {
            fStartTime = Time.time;
            pos = startpoint.position;
        }
        theplane.transform.position = pos;
       

    }
}
