/*
 * Holds a prefab reference and a timer field, and its Start, Update and StartBirds methods have
 * empty bodies.
 */
using UnityEngine;

public class BirdsBehaviour : MonoBehaviour
{
    public Transform birdsPrefab;

    private float birdTimer; 

    private void Start()
    {
        
    }

    private void Update()
    {

    }

    private void StartBirds()
    {
    }



}
