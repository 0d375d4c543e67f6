// The host's part, which Unity plays in the game: builds the scene, reads one frame of input per
// line of standard input, runs the scripts in Unity's order and prints one line per frame.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

// Invariant culture makes float.Parse read "mouse=12.5,30" with a dot, and makes the printed
// numbers use dots, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
scene.Start();
// Each line of standard input is one frame, numbered from 1; ReadLine gives null at the end of
// input, which ends the loop.
for (int frame = 1; Console.ReadLine() is string line; frame++)
{
    // Keys and buttons count as held only on the lines that name them, while the mouse position
    // carries over until another mouse= word changes it.
    Scene.ReleaseInput();
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        // Only the first '=' splits; words such as "left" or "Space" have no '=' and give a single
        // part, which is matched whole.
        string[] part = word.Split('=', 2);
        switch (part[0])
        {
            case "mouse":
                string[] xy = part[1].Split(',');
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]));
                break;
            case "tile": scene.field.GetComponent<InputField>().text = part[1]; break;
            case "left": Input.mouseButtonsHeld[0] = true; break;
            case "right": Input.mouseButtonsHeld[1] = true; break;
            case "reposition": scene.player.GetComponent<PlayerScript>().reposition(); break;
            // Any other word must name a KeyCode, such as D or LeftShift; Enum.Parse throws on an
            // unknown name and ends the run.
            default: Input.keysHeld.Add(Enum.Parse<KeyCode>(word)); break;
        }
    }
    scene.Frame();

    Transform player = scene.player.transform;
    // Read after Frame, so the pointer maps through the camera that Frame has already moved onto
    // the player.
    Vector2 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    // An Animator state that was never set prints as nothing, and a cell with no tile prints "-".
    Console.WriteLine($"{frame}: player {XY(player.position)} velocity {XY(scene.player.GetComponent<Rigidbody2D>().velocity)}"
        + $" {scene.player.GetComponent<Animator>().stateName} facing {player.localScale.x} hand {scene.hand.transform.localRotation.eulerAngles.z:0.#}"
        + $" ball {XY(scene.ball.transform.position)} flipX {scene.ball.GetComponent<SpriteRenderer>().flipX}"
        + $" capture {XY(scene.captureCamera.transform.position)} cube {scene.cube.transform.localRotation.eulerAngles.z}"
        + $" tile {scene.tilemap.GetTile(scene.tilemap.WorldToCell(pointer))?.name ?? "-"}");
}

static string XY(Vector3 v) => $"({v.x:0.###}, {v.y:0.###})";

/// <summary>The game's scene as Unity would load it, replacing the one before.</summary>
public class Scene
{
    public readonly GameObject player, field, hand, ball, cube, mainCamera, captureCamera;
    public readonly Tilemap tilemap;

    public Scene()
    {
        // The scene list and the input are static, so each new Scene, such as every test builds,
        // starts with no objects and no held keys, with the mouse at the centre of the 1280 by 720
        // screen.
        GameObject.scene.Clear();
        ReleaseInput();
        Input.mousePosition = new Vector3(640, 360);

        // The 1 by 2 box centred at (0, 1) has its bottom at 0, the top of the 100 by 2 ground
        // centred at (0, -1), so the player starts standing on it.
        player = Place("Player", 0, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        player.AddComponent<Animator>();
        GameObject ground = Place("Ground", 0, -1);
        // Layer 8 is the one bit that the player's layerForJump mask, 1 << 8, selects.
        ground.layer = 8;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(100, 2);

        GameObject world = Place("World");
        tilemap = world.AddComponent<Tilemap>();
        // Palette order sets the indexes: 0 is Dirt, 1 is Stone.
        Add<ProceduralTiles>(world, ("tilemap", tilemap), ("tiles", new[] { new TileBase { name = "Dirt" }, new TileBase { name = "Stone" } }));
        field = Place("TileField");
        field.AddComponent<InputField>();
        hand = Place("Hand");
        ball = Place("MetalBall", -3, 3);
        ball.AddComponent<Animator>();
        Add<MetalBallScript>(ball, ("trackPoint", player.transform), ("speed", 4f), ("speedAnimation", 1.5f));
        cube = Place("Cube", 3, 3);
        cube.AddComponent<animatorCube>();

        Add<PlayerScript>(player, ("worldGen", world), ("JumpKeyCode", KeyCode.Space), ("sprintKeyCode", KeyCode.LeftShift),
            ("speed", 5f), ("sprintSpeed", 8f), ("walkAcceleration", 50f), ("groundDeceleration", 70f), ("airAcceleration", 30f),
            ("airDeceleration", 30f), ("layerForJump", (LayerMask)(1 << 8)), ("jumpHeight", 6f), ("extendRayCast", 0.1f),
            ("handEquipped", true), ("handObject", hand), ("MetalBall", ball.AddComponent<SpriteRenderer>()), ("tileText", field));

        mainCamera = Place("Main Camera", 0, 1, -10);
        captureCamera = Place("Capture Camera", 0, 0, -10);
        Camera.main = mainCamera.AddComponent<Camera>();
        Add<CameraScript>(mainCamera, ("captureCam", captureCamera.AddComponent<Camera>()));
    }

    static GameObject Place(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>Sets a component's serialized fields as the scene file would.</summary>
    static void Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
    {
        // Fields are set right after AddComponent and before any message, so they are in place by
        // Start, as a loaded scene's are.
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields) Set(component, field, value);
    }

    /// <summary>
    /// Sets public or private instance fields by exact name; a name the type lacks makes GetField
    /// return null and this line throw.
    /// </summary>
    public static void Set(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);

    public static void ReleaseInput()
    {
        Input.keysHeld.Clear();
        Input.mouseButtonsHeld[0] = Input.mouseButtonsHeld[1] = false;
    }

    public void Start() => Send("Start");

    /// <summary>One frame in Unity's order; the main camera follows the player as its child would.</summary>
    public void Frame()
    {
        Send("FixedUpdate");
        Physics2D.Simulate(Time.fixedDeltaTime);
        Send("Update");
        Vector3 position = player.transform.position;
        // The camera moves after Update and before LateUpdate, so LateUpdate scripts see it at the
        // player's new position.
        mainCamera.transform.position = new Vector3(position.x, position.y, -10);
        Send("LateUpdate");
    }

    static void Send(string message)
    {
        // Objects receive each message in creation order, and within one object its components in
        // the order they were added.
        foreach (GameObject gameObject in GameObject.scene) gameObject.SendMessage(message);
    }
}
