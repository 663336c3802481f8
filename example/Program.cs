// The start: does the engine's part on the stand-in of stubs/UnityEngine. It builds the scenes as
// the editor would, then runs frames from typed lines:
//   jugar | salir                  press the menu's buttons
//   N name=value ... name ...      run N frames holding those axes and buttons
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Escenas.Iniciar();
Console.WriteLine(Escenas.Estado());
string linea;
while (!Engine.quit && (linea = Console.ReadLine()) != null)
{
    string[] partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (partes.Length == 0)
    {
        continue;
    }
    if (partes[0] == "jugar")
    {
        GameObject.FindObjectOfType<menuuu>()?.jugar();
    }
    else if (partes[0] == "salir")
    {
        GameObject.FindObjectOfType<menuuu>()?.salir();
    }
    else if (int.TryParse(partes[0], out int frames))
    {
        Engine.Run(frames, partes.Skip(1).Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? float.Parse(p[1]) : 1));
    }
    Console.WriteLine(Escenas.Estado());
}

/// <summary>
/// The two scenes, built as the editor would: 0 the menu, 1 the game.
/// </summary>
public static class Escenas
{
    /// <summary>
    /// Defines each player's input names, registers the scenes and loads the menu.
    /// </summary>
    public static void Iniciar()
    {
        Engine.Reset();
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Juego;
        for (int j = 1; j <= 2; j++)
        {
            foreach (FieldInfo f in Campos)
            {
                Input.values[Nombre(f, j)] = 0;
            }
        }
        Engine.Load(0);
    }

    // Each player's input names, one a field: J1X, J1Y, J1BX ... J2L2.
    private static IEnumerable<FieldInfo> Campos => typeof(player).GetFields().Where(f => f.Name.StartsWith("axisJugador"));
    private static string Nombre(FieldInfo f, int j) => "J" + j + f.Name.Substring(11);

    private static void Audio()
    {
        new GameObject("AudioManager").AddComponent<AudioManager>().sounds = new[] { "fondo", "punto", "moneda", "bolsa", "cofre", "final" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1, loop = n == "fondo" }).ToArray();
    }

    private static void Menu()
    {
        Audio();
        new GameObject("Menu").AddComponent<menuuu>();
        new GameObject("Musica").AddComponent<iniciar>();
    }

    private static void Juego()
    {
        Audio();
        GameObject cronometro = new GameObject("cronometro");
        TimeScript reloj = cronometro.AddComponent<TimeScript>();
        reloj.textoTiempo = cronometro.AddComponent<Text>();
        reloj.tiempo = 60;
        for (int j = 1; j <= 2; j++)
        {
            float lado = j == 1 ? -1 : 1;
            GameObject go = new GameObject("Player" + j);
            go.transform.position = new Vector3(10 * lado, 0, 0);
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<CircleCollider2D>();
            player p = go.AddComponent<player>();
            p.anim = go.AddComponent<Animator>();
            p.playerSpeed = 20;
            foreach (FieldInfo f in Campos)
            {
                f.SetValue(p, Nombre(f, j));
            }
            // Anchors: right, up, down, left.
            foreach (Vector3 d in new[] { new Vector3(0.8f, 0, 0), new Vector3(0, 0.8f, 0), new Vector3(0, -0.8f, 0), new Vector3(-0.8f, 0, 0) })
            {
                GameObject ancla = new GameObject("Ancla");
                ancla.transform.position = go.transform.position + d;
                ancla.transform.SetParent(go.transform);
            }

            GameObject b = new GameObject("Base" + j);
            b.transform.position = new Vector3(16 * lado, 0, 0);
            CircleCollider2D zona = b.AddComponent<CircleCollider2D>();
            zona.isTrigger = true;
            zona.radius = 3;
            BaseMoneyDetect bm = b.AddComponent<BaseMoneyDetect>();
            bm.jugadorID = j;
            bm.cronometro = cronometro;
            bm.scoreText = b.AddComponent<Text>();
        }

        SpawnSystem s = new GameObject("SpawnSystem").AddComponent<SpawnSystem>();
        s.moneyA = new Sprite();
        s.moneyB = new Sprite();
        s.moneyC = new Sprite();
        s.spawnCoins = new[] { new Vector3(-6, 6, 0), new Vector3(6, 6, 0), new Vector3(-6, -6, 0), new Vector3(6, -6, 0) }
            .Select(v => { Transform t = new GameObject("Spawn").transform; t.position = v; return t; }).ToArray();
        s.coinsA = 1;
        s.coinsB = 3;
        s.coinsC = 7;
    }

    /// <summary>
    /// One line: each player's position and carried value, the scores, the clock and the loot.
    /// </summary>
    public static string Estado()
    {
        if (GameObject.FindObjectOfType<player>() == null)
        {
            return "menu";
        }
        return string.Join(" | ", GameObject.FindObjectsOfType<player>().Select(p => p.gameObject.name + " " + p.transform.position + " lleva " + (p.Dinero != null ? p.Dinero.GetComponent<CoinCharacter>()?.money ?? 0 : 0))
            .Concat(GameObject.FindObjectsOfType<BaseMoneyDetect>().Select(b => b.gameObject.name + " " + b.scoreText.text))
            .Append("reloj " + GameObject.FindObjectOfType<TimeScript>().textoTiempo.text)
            .Append("botin " + string.Join(" ", GameObject.FindObjectsOfType<CoinCharacter>().Select(c => c.money + "@" + c.transform.position))));
    }
}
