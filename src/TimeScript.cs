using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's clock, on the cronometro object. The bases copy each player's total here; at zero
/// it names the winner and pulls every loot item in.
/// </summary>
public class TimeScript : MonoBehaviour
{
    public int puntuacionPlayer1;
    public int puntuacionPlayer2;
    /// <summary>
    /// The round's length in seconds, counted down each frame.
    /// </summary>
    public float tiempo = 60f;
    public Text textoTiempo;
    private bool terminado;

    // Update is called once per frame
    void Update()
    {
        if (terminado)
        {
            return;
        }
        tiempo -= Time.deltaTime;
        if (tiempo > 0)
        {
            textoTiempo.text = Mathf.CeilToInt(tiempo).ToString();
            return;
        }
        terminado = true;
        if (puntuacionPlayer1 > puntuacionPlayer2)
        {
            textoTiempo.text = "Gana el jugador 1";
        }
        else if (puntuacionPlayer2 > puntuacionPlayer1)
        {
            textoTiempo.text = "Gana el jugador 2";
        }
        else
        {
            textoTiempo.text = "Empate";
        }
        FindObjectOfType<SpawnSystem>().GetCoinsInside();
    }
}
