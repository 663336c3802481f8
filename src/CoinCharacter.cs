/*
 * Data on each loot object: its value and whether a player holds it.
 */
using UnityEngine;

public class CoinCharacter : MonoBehaviour
{
    public bool estaAgarrado;
    public int money;
}
