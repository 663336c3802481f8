using UnityEngine;

/// <summary>
/// Holds a type number and a held flag only; the loot logic uses CoinCharacter instead.
/// </summary>
public class dinero : MonoBehaviour
{

    public int tipo;
    public bool estoyAgarrado;
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }



}
