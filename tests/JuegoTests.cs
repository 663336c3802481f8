using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using matnesis.TeaTime;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, through the example's scenes.
/// </summary>
public class JuegoTests
{
    private readonly StringWriter log = new StringWriter();

    public JuegoTests()
    {
        // Debug.Log writes through Console, so played sounds ("♪ name") and other messages land in
        // log, where the facts search them.
        Console.SetOut(log);
        Escenas.Iniciar();
    }

    /// <summary>
    /// Each call is a separate Engine.Run, which clears Input.before at its end, so a button held
    /// in one call counts as a new press in the next; that is why presses are split across calls.
    /// </summary>
    internal static void Correr(int frames, params (string, float)[] hold) => Engine.Run(frames, hold.ToDictionary(h => h.Item1, h => h.Item2));
    private static T Uno<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    private static AudioSource Fuente(string name) => Array.Find(AudioManager.instancia.sounds, s => s.name == name).source;
    /// <summary>
    /// FindObjectsOfType follows creation order, and Escenas.Juego creates Player1 before Player2,
    /// so index j - 1 is player j.
    /// </summary>
    private static player Jugador(int j) => UnityEngine.Object.FindObjectsOfType<player>()[j - 1];

    // Loot of one tier, placed once its drift is over.
    private static GameObject Botin(int tier, Vector3 donde)
    {
        Uno<SpawnSystem>().CreateCoins(tier);
        // Last() is the loot that CreateCoins has just made, because the newest object comes last
        // in creation order.
        GameObject oro = UnityEngine.Object.FindObjectsOfType<CoinCharacter>().Last().gameObject;
        // 41 frames make 2.05 s.
        Correr(41);
        oro.transform.position = donde;
        return oro;
    }

    [Fact]
    public void MenuJugarYSalir()
    {
        Uno<menuuu>().salir();
        Assert.Contains("SALIR DEL JUEGO", log.ToString());
        // Escenas.Iniciar in the next fact's constructor calls Engine.Reset, which sets quit back
        // to false; otherwise Run would stop every later fact.
        Assert.True(Engine.quit);
        Uno<menuuu>().jugar();
        // These are checked in the same call as jugar, with no frame run: the menu is already gone
        // and the game scene is built.
        Assert.Null(Uno<menuuu>());
        Assert.NotNull(Uno<player>());
    }

    [Fact]
    public void MenuTocaFondo()
    {
        // One frame is enough, because Engine.Frame calls Start on each new behaviour before
        // Update.
        Correr(1);
        Assert.True(Fuente("fondo").isPlaying);
        Assert.False(Fuente("final").isPlaying);
    }

    [Fact]
    public void AudioManagerTocaPorNombreYLaCopiaSeDestruye()
    {
        AudioManager primero = AudioManager.instancia;
        Uno<menuuu>().jugar();
        // The game scene builds its own AudioManager, yet only the first one is left, so the copy
        // is destroyed and the first one survives the scene load.
        Assert.Same(primero, Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioManager>()));
        primero.Play("cofre");
        Assert.True(Fuente("cofre").isPlaying);
        Assert.False(Fuente("bolsa").isPlaying);
        Assert.Equal("cofre", Fuente("cofre").clip.name);
        Assert.True(Fuente("fondo").loop);
    }

    [Fact]
    public void JugadorSeMueveMiraYOrdenaElBotin()
    {
        Uno<menuuu>().jugar();
        player p1 = Jugador(1);
        Correr(10, ("J1X", 1), ("J1Y", 1));
        Assert.Equal(20, p1.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(5, p1.anim.GetInteger("Posicion"));
        // Bodies move before Update within a frame, so the velocity set in the first frame moves
        // the body only from the second frame on: at most 9 frames × 20 × 0.05 = 9 units, from x =
        // -10 to about -1.
        Assert.True(p1.transform.position.x > -3);
        Correr(1, ("J1X", -1));
        Assert.Equal(3, p1.anim.GetInteger("Posicion"));
        Correr(1);
        Assert.Equal(0, p1.anim.GetInteger("Posicion"));
        GameObject oro = Botin(1, p1.transform.position);
        Correr(1, ("J1BX", 1));
        Correr(1, ("J1Y", 1));
        Assert.Equal("Fondo", oro.GetComponent<SpriteRenderer>().sortingLayerName);
        // The anchors were added right, up, down, left, so child 1 is the up anchor and child 2
        // the down anchor.
        Assert.Equal(p1.transform.GetChild(1).position, oro.transform.position);
        Correr(1, ("J1Y", -1));
        Assert.Equal("Player", oro.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.Equal(p1.transform.GetChild(2).position, oro.transform.position);
    }

    [Fact]
    public void RecogeLlevaYSueltaElBotin()
    {
        Uno<menuuu>().jugar();
        player p1 = Jugador(1), p2 = Jugador(2);
        GameObject oro = Botin(2, p1.transform.position);
        Correr(1, ("J1BX", 1));
        Correr(2);
        Assert.Same(oro, p1.Dinero);
        // The player's speed drops from 20 to 10 while carrying the tier-2 loot and comes back to
        // 20 after the drop.
        Assert.Equal(10, p1.playerSpeed);
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("♪ bolsa"));
        p2.transform.position = oro.transform.position;
        Correr(1, ("J2BX", 1));
        Assert.Null(p2.Dinero);
        Assert.Same(oro, p1.Dinero);
        Correr(1, ("J1BX", 1));
        Assert.Null(p1.Dinero);
        Assert.Equal(20, p1.playerSpeed);
        Assert.False(oro.GetComponent<CoinCharacter>().estaAgarrado);
        // Both touch it while free; once one grabs it, the other can't.
        p1.transform.position = p2.transform.position = new Vector3(0, 40, 0);
        Correr(1);
        p1.transform.position = p2.transform.position = oro.transform.position;
        Correr(1);
        Correr(1, ("J1BX", 1));
        Correr(1, ("J2BX", 1));
        Assert.Null(p2.Dinero);
        Assert.Same(oro, p1.Dinero);
    }

    [Fact]
    public void LaBaseSumaLoQueEntraYRestaLoQueSale()
    {
        Uno<menuuu>().jugar();
        TimeScript reloj = Uno<TimeScript>();
        BaseMoneyDetect[] bases = UnityEngine.Object.FindObjectsOfType<BaseMoneyDetect>();
        GameObject oro = Botin(2, bases[0].transform.position);
        Correr(1);
        // The tier-2 loot counts 3 and the base shows its score as three digits.
        Assert.Equal("003", bases[0].scoreText.text);
        Assert.Equal(3, reloj.puntuacionPlayer1);
        Assert.True(Fuente("punto").isPlaying);
        // Moving it in one step gives, in the same frame, an exit from base 1 and an enter into
        // base 2.
        oro.transform.position = bases[1].transform.position;
        Correr(1);
        Assert.Equal("000", bases[0].scoreText.text);
        Assert.Equal(0, reloj.puntuacionPlayer1);
        Assert.Equal("003", bases[1].scoreText.text);
        Assert.Equal(3, reloj.puntuacionPlayer2);
    }

    [Fact]
    public void LosTresRelojesSueltanBotinQueVaAUnPunto()
    {
        Uno<menuuu>().jugar();
        // Each delay is drawn again after a spawn: 1 s first, then 3 s.
        SpawnSystem spawn = Uno<SpawnSystem>();
        spawn.timeSpawnMinA = 1;
        spawn.timeSpawnMaxA = 2;
        // The stub's int Random.Range leaves out its max, so Range(1, 2) always gives 1 and
        // Range(3, 4) gives 3.
        Correr(1);
        spawn.timeSpawnMinA = 3;
        spawn.timeSpawnMaxA = 4;
        // 100 frames make 5 s: spawns at 1 s and 4 s, the next not until 7 s, hence two coins
        // worth 1.
        Correr(100);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<CoinCharacter>().Count(c => c.money == 1));
        Correr(300);
        CoinCharacter[] botin = UnityEngine.Object.FindObjectsOfType<CoinCharacter>();
        Assert.Equal(new[] { 1, 3, 7 }, botin.Select(c => c.money).Distinct().OrderBy(m => m));
        Assert.All(botin, c => Assert.True(c.CompareTag("Dinero")));
        Correr(41);
        Vector3[] puntos = Uno<SpawnSystem>().spawnCoins.Select(t => t.position).ToArray();
        // Contains compares with Vector3.Equals, which treats points less than 1e-5 apart as
        // equal.
        Assert.All(botin, c => Assert.Contains(c.transform.position, puntos));
    }

    [Fact]
    public void CreatePowerUpHaceUnTrigger()
    {
        Uno<menuuu>().jugar();
        Uno<SpawnSystem>().CreatePowerUp();
        PowerUpCharacter powerUp = Uno<PowerUpCharacter>();
        Assert.InRange(powerUp.value, 0, 4);
        Assert.True(powerUp.GetComponent<BoxCollider>().isTrigger);
    }

    [Fact]
    public void AlFinalGanaQuienMasTieneYSeRecogeElBotin()
    {
        Uno<menuuu>().jugar();
        Botin(1, UnityEngine.Object.FindObjectsOfType<BaseMoneyDetect>()[0].transform.position);
        TimeScript reloj = Uno<TimeScript>();
        // One second is about 20 frames; 40 leaves room for rounding in the float countdown.
        reloj.tiempo = 1;
        Correr(40);
        Assert.Equal("Gana el jugador 1", reloj.textoTiempo.text);
        Assert.Null(Uno<CoinCharacter>());
        Assert.True(Fuente("final").isPlaying);

        // Reset also destroys the AudioManager that DontDestroyOnLoad kept, so this part starts
        // from scratch; with no loot banked the scores tie at 0.
        Escenas.Iniciar();
        Uno<menuuu>().jugar();
        Uno<TimeScript>().tiempo = 0.1f;
        Correr(3);
        Assert.Equal("Empate", Uno<TimeScript>().textoTiempo.text);
    }
}

/// <summary>
/// The timed queues, on a behaviour of the stand-in.
/// </summary>
public class TeaTimeTests
{
    private readonly MonoBehaviour b;

    public TeaTimeTests()
    {
        // Destroying the last fact's objects also ends its coroutines, since Engine.Resume drops
        // any routine whose owner is destroyed.
        Engine.Reset();
        b = new GameObject("Colas").AddComponent<MonoBehaviour>();
    }

    [Fact]
    public void AddEsperaSusSegundosYRepeatVuelve()
    {
        int n = 0;
        b.tt().Add(1f, t => n++).Repeat();
        // The one-second wait takes 20 frames (the 1e-4 slack in Coroutine.Step absorbs rounding),
        // so 19 frames give no call and the 20th gives the first; Repeat makes the next one come
        // 20 frames later.
        JuegoTests.Correr(19);
        Assert.Equal(0, n);
        JuegoTests.Correr(2);
        Assert.Equal(1, n);
        JuegoTests.Correr(20);
        Assert.Equal(2, n);
    }

    [Fact]
    public void LoopTerminaConSuDuracionOConEndLoop()
    {
        List<float> ts = new List<float>();
        int n = 0;
        bool luego = false;
        b.tt().Loop(0.5f, t => ts.Add(t.t));
        b.tt().Loop(10f, t => { if (++n == 3) t.EndLoop(); }).Add(t => luego = true);
        JuegoTests.Correr(20);
        int llamadas = ts.Count;
        JuegoTests.Correr(20);
        Assert.Equal(llamadas, ts.Count);
        Assert.Equal(0, ts[0]);
        // t grows from 0 with the time since the loop began and is capped at 1 once the 0.5 s are
        // over.
        Assert.Equal(1, ts.Last());
        Assert.Equal(3, n);
        Assert.True(luego);
    }

    [Fact]
    public void ElMismoNombreDaLaMismaCola()
    {
        MonoBehaviour otro = new GameObject("Otra").AddComponent<MonoBehaviour>();
        Assert.Same(b.tt("a"), b.tt("a"));
        Assert.NotSame(b.tt("a"), otro.tt("a"));
    }

    [Fact]
    public void ElWaitDelHandlerDetieneElPasoSiguiente()
    {
        bool listo = false, hecho = false, despues = false;
        b.tt().Add(t => t.Wait(1f)).Add(t => hecho = true);
        b.tt().Add(t => t.Wait(() => listo, 0.1f)).Add(t => despues = true);
        // 10 frames (0.5 s) are short of the one-second wait, and listo is still false; 22 frames
        // in all pass the wait.
        JuegoTests.Correr(10);
        Assert.False(hecho);
        Assert.False(despues);
        listo = true;
        JuegoTests.Correr(12);
        Assert.True(hecho);
        Assert.True(despues);
    }

    [Fact]
    public void WaitForCompletionEsperaAUnaColaEnMarcha()
    {
        bool fin = false;
        TeaTime cola = b.tt().Add(1f, t => { });
        b.StartCoroutine(Esperar(cola, () => fin = true));
        JuegoTests.Correr(10);
        Assert.False(fin);
        JuegoTests.Correr(12);
        Assert.True(fin);
    }

    private static IEnumerator Esperar(TeaTime cola, Action luego)
    {
        yield return cola.WaitForCompletion();
        luego();
    }
}
