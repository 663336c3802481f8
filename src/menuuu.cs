/*
 * Menu button handlers: jugar loads build-index scene 1, salir quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuuu : MonoBehaviour
{

    public void jugar()
    {
        SceneManager.LoadScene(1);

    }
    public void salir()
    {
        Debug.Log("SALIR DEL JUEGO");
        Application.Quit();
    }
}
