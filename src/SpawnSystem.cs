/*
 * Spawns loot in three tiers on independent repeating TeaTime timers, each with its own random
 * delay range, sprite and money value. Every coin starts at the world origin and glides to a
 * randomly chosen spawn point. GetCoinsInside, when called, sweeps all existing coins back to the
 * origin and destroys each one on arrival. StartSpawning runs from Start and sets up the timers.
 */
using UnityEngine;
using matnesis.TeaTime;
using UnityEngine.UI;

public class SpawnSystem : MonoBehaviour
{
    #region SpawnTime
    [Space(5f)]
    public Sprite moneyA;
    public Sprite moneyB;
    public Sprite moneyC;

    [Space(5f)]
    public Transform[] spawnCoins;

    public TeaTime timerA;
    public TeaTime timerB;
    public TeaTime timerC;

    /// <summary>
    /// The integer Random.Range excludes the maximum, so 5 and 15 give delays of 5 to 14 seconds.
    /// </summary>
    public int timeSpawnMinA = 5;
    public int timeSpawnMaxA = 15;
    public int timeSpawnMinB = 5;
    public int timeSpawnMaxB = 15;
    public int timeSpawnMinC = 5;
    public int timeSpawnMaxC = 15;

    [Space(5f)]
    public int coinsA = 1;
    public int coinsB = 5;
    public int coinsC = 10;


    private int spawnTimeCoinsA = 5;
    private int spawnTimeCoinsB = 5;
    private int spawnTimeCoinsC = 5;

    #endregion


    // Start is called before the first frame update
    void Start()
    {
        StartSpawning();
    }

    public void StartSpawning()
    {
        spawnTimeCoinsA = Random.Range(timeSpawnMinA, timeSpawnMaxA);
        spawnTimeCoinsB = Random.Range(timeSpawnMinB, timeSpawnMaxB);
        spawnTimeCoinsC = Random.Range(timeSpawnMinC, timeSpawnMaxC);

        // Spawn System of the coins

        timerA = this.tt().Add(() => spawnTimeCoinsA, (t) =>
       {
           CreateCoins(1);
           spawnTimeCoinsA = Random.Range(timeSpawnMinA, timeSpawnMaxA);
       }).Repeat();

        timerB = this.tt().Add(() => spawnTimeCoinsB, (t) =>
         {
             CreateCoins(2);
             spawnTimeCoinsB = Random.Range(timeSpawnMinB, timeSpawnMaxB);

         }).Repeat();

        timerC = this.tt().Add(() => spawnTimeCoinsC, (t) =>
         {
             CreateCoins(3);
             spawnTimeCoinsC = Random.Range(timeSpawnMinC, timeSpawnMaxC);

         }).Repeat();
    }

    public void CreatePowerUp()
    {
        GameObject newPowerUp = new GameObject("New Power Up");
        newPowerUp.name = "New Power Up";
        newPowerUp.AddComponent<BoxCollider>().isTrigger = true;
        PowerUpCharacter powerUp = newPowerUp.AddComponent<PowerUpCharacter>();
        // Random.Range(0, 5) on integers gives a value from 0 to 4.
        powerUp.value = Random.Range(0, 5);
    }

    public void CreateCoins(int coin)
    {
        GameObject newGameObj = new GameObject("Gold");

        // The trigger collider and zero-gravity Rigidbody2D let Unity report 2D trigger contacts
        // with the player and base colliders without the coin falling.
        newGameObj.AddComponent<CircleCollider2D>().isTrigger = true;
        newGameObj.AddComponent<Rigidbody2D>().gravityScale = 0;

        CoinCharacter coinCharacter = newGameObj.AddComponent<CoinCharacter>();
        // The Dinero tag is what Player and BaseMoneyDetect check before treating an object as
        // loot.
        newGameObj.tag = "Dinero";

        newGameObj.transform.position = new Vector3(0, 0, 0);

        // Scaled by Time.deltaTime below, so the coin moves 35 units per second.
        float speedyBoii = 35f;

        int pos = Random.Range(0, spawnCoins.Length);

        switch (coin)
        {
            case 1:

                newGameObj.AddComponent<SpriteRenderer>().sprite = moneyA;
                coinCharacter.money = coinsA;
                // MoveTowards never overshoots, so the exact equality test becomes true on arrival
                // and EndLoop stops the per-frame movement.
                this.tt().Loop(2f, t =>
                {
                    newGameObj.transform.position = Vector3.MoveTowards(newGameObj.transform.position,
         spawnCoins[pos].position, speedyBoii * Time.deltaTime);

                    if (newGameObj.transform.position == spawnCoins[pos].position)
                    {
                        t.EndLoop();
                    }
                });

                break;
            case 2:
                newGameObj.AddComponent<SpriteRenderer>().sprite = moneyB;
                coinCharacter.money = coinsB;

                this.tt().Loop(2f, t =>
                {
                    newGameObj.transform.position = Vector3.MoveTowards(newGameObj.transform.position,
             spawnCoins[pos].position, speedyBoii * Time.deltaTime);

                    if (newGameObj.transform.position == spawnCoins[pos].position)
                    {
                        t.EndLoop();
                    }
                });

                break;
            case 3:
                newGameObj.AddComponent<SpriteRenderer>().sprite = moneyC;
                coinCharacter.money = coinsC;
                this.tt().Loop(2f, t =>
                {
                    newGameObj.transform.position = Vector3.MoveTowards(newGameObj.transform.position,
             spawnCoins[pos].position, speedyBoii * Time.deltaTime);


                    if (newGameObj.transform.position == spawnCoins[pos].position)
                    {
                        t.EndLoop();
                    }
                });
                break;
        }
    }
  /// <summary>
  /// Plays the sound named final, then starts one loop per coin that moves it toward the origin at
  /// 32 units per second and destroys the object once it arrives.
  /// </summary>
  public void GetCoinsInside()
    {
        FindObjectOfType<AudioManager>().Play("final");

        if (FindObjectOfType<CoinCharacter>() != null)
        {
            CoinCharacter[] coins = FindObjectsOfType<CoinCharacter>();

            foreach (CoinCharacter coinPos in coins)
            {
                this.tt().Loop(2f,
                     t =>
                     {
                         // The collider is removed so the coin stops taking part in trigger
                         // contacts while it is swept away.
                         Destroy(coinPos.transform.gameObject.GetComponent<Collider2D>());

                         coinPos.transform.position = Vector3.MoveTowards(coinPos.transform.position,
                         new Vector3(0, 0, 0), 32 * Time.deltaTime);

                         if (coinPos.transform.position == new Vector3(0, 0, 0))
                         {
                             Destroy(coinPos.transform.gameObject);
                             t.EndLoop();
                         }
                     }
                     ).Add(
                     t =>
                     {

                         // The chained step runs after the loop ends and destroys the
                         // CoinCharacter component.
                         Destroy(coinPos);
                     });
            }
        }

    }



}
