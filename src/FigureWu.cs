using UnityEngine;

public class FigureWu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes this object from the figures count at start, so it never has to be lit.
        FindObjectOfType<GameManager>().figures--;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
