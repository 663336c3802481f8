/*
 * Drives one player from configurable input axis and button names, so separate instances can read
 * different controllers. Each frame Update handles a drop first, then the speed and pickup sound
 * for held loot, then pickup of the loot remembered by the trigger callbacks. It then places held
 * loot at one of four child points, sets the animator and sorting layer, and finally sets the
 * Rigidbody2D velocity. Holding is tracked by Dinero and yaTengoMoney together with the loot's
 * estaAgarrado flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class player : MonoBehaviour
{


    public int cantDeDinero;
    private Rigidbody2D rb2d;
    public float playerSpeed = 2f;
    private bool inRange;
    public GameObject Dinero;
    public Animator anim;
    private bool yaSone;
    /// <summary>
    /// Loot the player currently overlaps and could pick up. It is set by OnTriggerEnter2D and
    /// cleared on any trigger exit or on a drop.
    /// </summary>
    private GameObject monedaenArea;
    /// <summary>
    /// Input Manager axis and button names. Giving each instance its own set lets two players use
    /// separate controllers.
    /// </summary>
    public string axisJugadorX;
    public string axisJugadorY;
    public string axisJugadorBX;
    public string axisJugadorBC;
    public string axisJugadorBT;
    public string axisJugadorBS;
    public string axisJugadorR1;
    public string axisJugadorR2;
    public string axisJugadorL1;
    public string axisJugadorL2;


    //Dar dinero a base
    public bool yaTengoMoney;

    private void Awake()
    {
        rb2d = gameObject.GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        float inputX = Input.GetAxis(axisJugadorX);
        float inputY = Input.GetAxis(axisJugadorY);
        // The drop check runs before the pickup check, so one press while holding only drops, and
        // a press while empty-handed only picks up.
        if (Input.GetButtonDown(axisJugadorBX) && yaTengoMoney == true)
        {
            yaTengoMoney = false;
            // Clearing the flag lets either player grab this loot again and lets player triggers
            // register it.
            Dinero.GetComponent<CoinCharacter>().estaAgarrado = false;
            // Forgetting the overlapped loot keeps the pickup block below from re-grabbing it on
            // the same press.
            monedaenArea = null;
            print("Soltando");
            Dinero.transform.SetParent(null);
            Dinero = null;
            // Unloaded speed becomes 20 after a drop. Until the first drop, the field keeps its
            // initial or Inspector value.
            playerSpeed = 20f;
            yaSone = false;

        }
        if (yaTengoMoney == true)
        {
            
            // Held loot slows the player by value: 1 gives 15, 3 gives 10 and 7 gives 5. Any other
            // value leaves the speed as it was.
            if(Dinero.GetComponent<CoinCharacter>().money == 1)
            {

                // yaSone makes the pickup sound play once per pickup instead of every frame.
                if (yaSone == false)
                {
                    FindObjectOfType<AudioManager>().Play("moneda");
                    yaSone = true;
                }
                playerSpeed = 15f;
            }
            if (Dinero.GetComponent<CoinCharacter>().money == 3)
            {
                if (yaSone == false)
                {
                    FindObjectOfType<AudioManager>().Play("bolsa");
                    yaSone = true;
                }
                playerSpeed = 10f;
            }
            if (Dinero.GetComponent<CoinCharacter>().money == 7)
            {

                if (yaSone == false)
                {
                    FindObjectOfType<AudioManager>().Play("cofre");
                    yaSone = true;
                }
                playerSpeed = 5f;
            }
        }
        // Pickup parents the loot to the player and marks it held, which also stops the other
        // player's trigger from registering it or grabbing it while still touching it.
        if (monedaenArea != null && Input.GetButtonDown(axisJugadorBX) && monedaenArea.GetComponent<CoinCharacter>().estaAgarrado == false)
        {
            monedaenArea.transform.SetParent(gameObject.transform);
            monedaenArea.GetComponent<CoinCharacter>().estaAgarrado = true;
            Dinero = monedaenArea.gameObject;
            yaTengoMoney = true;
        }
        if (Dinero != null)
        {
            Dinero.transform.SetParent(gameObject.transform);
            // The held loot snaps to a child point by direction: child 0 right, 1 up, 2 down, 3
            // left. Horizontal input is tested first, so diagonals use the side points.
            if (inputX < 0)
            {
                print("Izquierda");
                Dinero.transform.position = transform.GetChild(3).position;

            }
            else if (inputX > 0)
            {
                print("Derecha");
                Dinero.transform.position = transform.GetChild(0).position;
            }
            else if (inputY < 0)
            {
                print("Abajo");
                Dinero.transform.position = transform.GetChild(2).position;

            }
            else if (inputY > 0)
            {
                print("Arriba");
                Dinero.transform.position = transform.GetChild(1).position;
            }
            else if (inputY == 0 || inputX == 0)
            {
                // With no input the loot sits at child 0, the same point as moving right.
                Dinero.transform.position = transform.GetChild(0).position;

            }
           
        }
        if (inputX > 0 && inputY > 0)
        {
            // Posicion values are 5 for up-right, 4 for up-left or up, 3 for left or down-left, 2
            // for right, down or down-right, and 0 for idle. Moving upward puts the loot on the
            // Fondo layer at order 0, and other moves put it on the Player layer at order 1. Idle
            // leaves the layer as it was.
            anim.SetInteger("Posicion", 5);
            //Arriba Derecha
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 0;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Fondo";

            }
        }

        if (inputX < 0 && inputY > 0)
        {
            //Arriba izquierda
            anim.SetInteger("Posicion", 4);
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 0;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Fondo";

            }
        }
        if (inputX > 0 && inputY < 0)
        {
            anim.SetInteger("Posicion", 2);
            //Abajo Derecha
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 1;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Player";

            }
        }

        if (inputX < 0 && inputY < 0)
        {
            //Abajo Izquierda
            anim.SetInteger("Posicion", 3);
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 1;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Player";

            }
        }
        if (inputX == 0 && inputY < 0)
        {
            anim.SetInteger("Posicion", 2);
            //Abajo
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 1;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Player";

            }
        }
        if (inputX == 0 && inputY > 0)
        {
            anim.SetInteger("Posicion", 4);
            //Arriba
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 0;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Fondo";

            }
        }
        if (inputX < 0 && inputY == 0)
        {
            anim.SetInteger("Posicion", 3);

            //Izquierda
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 1;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Player";

            }
        }
        if (inputX > 0 && inputY == 0)
        {
            anim.SetInteger("Posicion", 2);
            //Derecha
            if (Dinero != null)
            {
                Dinero.GetComponent<SpriteRenderer>().sortingOrder = 1;
                Dinero.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
            }
            
        }
        if (inputX == 0 && inputY == 0)
        {
            anim.SetInteger("Posicion", 0);
            //Sin input

        }
        
        //Movimiento del Player
        Vector2 move = new Vector2(inputX, inputY);
        // The input vector is not normalised, so full diagonal input at speed 15 gives about 21.2
        // units per second.
        rb2d.velocity = move * playerSpeed;
        // These button checks only write console messages while held.
        if (Input.GetButton(axisJugadorBX))
        {
            print("presiono la x");
        }
        if (Input.GetButton(axisJugadorBC))
        {
            print("Presiono el Circulo");
        }
        if (Input.GetButton(axisJugadorBT))
        {
            print("Presiono el triangulo");
        }
        if (Input.GetButton(axisJugadorBS))
        {
            print("Presiono el Cuadrado");
        }
        //Boron R1
        if (Input.GetButton(axisJugadorR1))
        {
            print("presiono la R1");
        }
        //Boron R2
        if (Input.GetButton(axisJugadorR2))
        {
            print("Presiono el R2");
        }
        //Boron L1
        if (Input.GetButton(axisJugadorL1))
        {
            print("Presiono el L1");
        }
        //Boron L2
        if (Input.GetButton(axisJugadorL2))
        {
            print("Presiono el L2");
        }
    }

    






    private void OnTriggerEnter2D(Collider2D col)
    {

        // Enter fires once per overlap, so dropped loot that still touches the player can be
        // picked up again only after the two separate and touch anew.
        if (col.CompareTag("Dinero") && col.GetComponent<CoinCharacter>().estaAgarrado == false)
        {
            print("ESTA TOCNADO");
            inRange = true;
            monedaenArea = col.gameObject;
        }

    }
    private void OnTriggerExit2D(Collider2D col)
    {
        // Leaving any trigger, tagged or not, clears the remembered loot and inRange.
        print("ESTA saliendo");
        inRange = false;
        monedaenArea = null;
    }


}
