using UnityEngine;
using UnityEngine.UI;
public class iniciar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs an AudioManager already in the scene, because FindObjectOfType returns null
        // otherwise.
        FindObjectOfType<AudioManager>().Play("fondo");

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
