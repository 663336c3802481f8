/*
 * Keeps the money total of one player's base trigger: each Dinero-tagged object that enters adds
 * its CoinCharacter value, and each one that leaves subtracts it. Every change is written to that
 * player's score on the timer object's TimeScript and shown as three-digit text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseMoneyDetect : MonoBehaviour
{
    public Text scoreText;
    public int jugadorID;
    public GameObject cronometro;
    private int currentMoney;

    private void Start()
    {
        scoreText.text = "000";
        //Beginning Music
        FindObjectOfType<AudioManager>().Play("fondo");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        print("THIS IS RUNNING");
        if (other.CompareTag("Dinero"))
        {
            
            print("THIS IS RUNNING MORE");
                currentMoney += other.GetComponent<CoinCharacter>().money;
           
            
            // Any jugadorID other than 1 updates the second player's score.
            if (jugadorID == 1)
            {
                cronometro.GetComponent<TimeScript>().puntuacionPlayer1 = currentMoney;
                print("p1 money" + cronometro.GetComponent<TimeScript>().puntuacionPlayer1);
            }
            else
            {
                cronometro.GetComponent<TimeScript>().puntuacionPlayer2 = currentMoney;
                print("p2 money" + cronometro.GetComponent<TimeScript>().puntuacionPlayer2);
            }
            // D3 zero-pads to at least three digits, so a total of 7 shows as 007 while 1234 stays
            // 1234.
            scoreText.text = currentMoney.ToString("D3");
            FindObjectOfType<AudioManager>().Play("punto");
            print("Sueno");
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Dinero"))
        { 
                // Subtracting the same value on exit keeps currentMoney equal to the sum of the
                // loot still inside the base.
                currentMoney -= other.GetComponent<CoinCharacter>().money;
           
            if (jugadorID == 1)
            {
                cronometro.GetComponent<TimeScript>().puntuacionPlayer1 = currentMoney;
            }
            else
            {
                
                cronometro.GetComponent<TimeScript>().puntuacionPlayer2 = currentMoney;
            }
            scoreText.text = currentMoney.ToString("D3");
            

        }

    }



}
