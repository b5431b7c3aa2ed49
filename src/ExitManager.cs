using UnityEngine;
using UnityEngine.UI;

public class ExitManager : MonoBehaviour
{
    public Text Exit;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Application.Quit does nothing inside the Unity editor.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }
}
