/*
 * Holds the power-up value that SpawnSystem.CreatePowerUp sets from Random.Range(0, 5), so 0 to 4;
 * RunThisPowerUp switches on it.
 */
using UnityEngine;
public class PowerUpCharacter : MonoBehaviour
{
    public int value;
    private bool attack = false;

    private void RunThisPowerUp()
    {
        switch (value)
        {
            // All Different Power ups
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
        if(attack == true)
        {
            
        }
    }

}
