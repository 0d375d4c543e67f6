/*
 * Checks the game's scripts against values traced from the fields that Scene sets and the stub's
 * fixed 0.02-second step. Some tests run whole frames; others send one message to one object, so
 * that no other script or physics step changes the result.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test loads the example's scene and runs the scripts through SendMessage, as Unity does.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh Scene, whose constructor
    /// also resets the static scene list and input.
    /// </summary>
    readonly Scene scene = new Scene();
    Transform Player => scene.player.transform;
    Rigidbody2D Body => scene.player.GetComponent<Rigidbody2D>();
    // The camera stands on the player at (0, 1); 72 screen pixels make one unit.
    static Vector3 Pointer(float x, float y) => new Vector3(640 + 72 * x, 360 + 72 * (y - 1));

    public GameTests() => scene.Start();

    string Frame(params KeyCode[] keys)
    {
        // Only the held keys are replaced; mouse buttons and the mouse position stay as the test
        // left them.
        Input.keysHeld.Clear();
        Input.keysHeld.UnionWith(keys);
        scene.Frame();
        return scene.player.GetComponent<Animator>().stateName;
    }

    void Step(float expectedMove, params KeyCode[] keys)
    {
        float x = Player.position.x;
        Frame(keys);
        Assert.Equal(x + expectedMove, Player.position.x, 4);
    }

    [Theory]
    [InlineData(3.3f, 2.5f, 3 + 5 / 18f, 2.5f)] // 18 screen pixels a unit at 720 pixels high
    [InlineData(-2.3f, -0.01f, -2 - 5 / 18f, 0)] // negative fractions round toward zero
    public void CaptureCameraSnapsToWholeScreenPixels(float x, float y, float snappedX, float snappedY)
    {
        // Only LateUpdate runs and Frame is not called, so the camera stays where it is placed;
        // 3.3 × 18 = 59.4 is cut to 59, and 59 / 18 = 3 + 5/18.
        scene.mainCamera.transform.position = new Vector3(x, y, -10);
        scene.mainCamera.SendMessage("LateUpdate");
        Vector3 snapped = scene.captureCamera.transform.position;
        Assert.Equal(snappedX, snapped.x, 4);
        Assert.Equal(snappedY, snapped.y, 4);
        Assert.Equal(-10, snapped.z);
    }

    [Fact]
    public void MetalBallMovesTowardThePlayerAndStopsOnIt()
    {
        // The player at (0, 1) lies 4 right and 3 down, 5 away, giving direction (0.8, -0.6), and
        // speed 4 × 0.02 covers 0.08 in one Update.
        scene.ball.transform.position = new Vector3(-4, 4);
        scene.ball.SendMessage("Update");
        Assert.Equal(-4 + 0.8f * 0.08f, scene.ball.transform.position.x, 4);
        Assert.Equal(4 - 0.6f * 0.08f, scene.ball.transform.position.y, 4);
        Assert.Equal(1.5f, scene.ball.GetComponent<Animator>().speed);

        // A 20-unit step exceeds the distance left, so MoveTowards returns the target itself and
        // the positions match exactly.
        Scene.Set(scene.ball.GetComponent<MetalBallScript>(), "speed", 1000f);
        scene.ball.SendMessage("Update");
        Assert.Equal(Player.position, scene.ball.transform.position);
    }

    [Fact]
    public void CubeSpinsAQuarterDegreeEachFixedStep()
    {
        scene.cube.SendMessage("FixedUpdate");
        scene.cube.SendMessage("FixedUpdate");
        Assert.Equal(0.5f, scene.cube.transform.localRotation.eulerAngles.z);
    }

    [Fact]
    public void PlayerAcceleratesWalksSprintsAndDecelerates()
    {
        Step(1 * 0.02f, KeyCode.D); // walkAcceleration 50 gives 1 unit/s in one 0.02 s step
        Scene.Set(scene.player.GetComponent<PlayerScript>(), "walkAcceleration", 1000f);
        // At 1000, one step adds 20 units/s, reaching the caps 5 and then 8; release gives 8 - 70
        // × 0.02 = 6.6, and at y 5, off the ground, 6.6 - 30 × 0.02 = 6.
        Step(5 * 0.02f, KeyCode.D);
        Step(8 * 0.02f, KeyCode.D, KeyCode.LeftShift);
        Step(6.6f * 0.02f); // groundDeceleration 70
        Player.position = new Vector3(0, 5);
        Step(6 * 0.02f); // airDeceleration 30 off the ground
    }

    [Fact]
    public void PlayerJumpsAndReleasingWhileRisingHalvesTheSpeed()
    {
        // Standing at y 1, one FixedUpdate with Space gives velocity y 6; moved to y 3 and
        // released while that speed is still upward, it drops to 3.
        Input.keysHeld.Add(KeyCode.Space);
        scene.player.SendMessage("FixedUpdate");
        Assert.Equal(6, Body.velocity.y);

        Input.keysHeld.Clear();
        Player.position = new Vector3(0, 3);
        scene.player.SendMessage("FixedUpdate");
        Assert.Equal(3, Body.velocity.y);
    }

    [Theory]
    [InlineData(50.4f, 1, 6)] // only the left ray, at the box's left edge, reaches the ground
    [InlineData(0, 1.2f, 0)] // the ground lies 0.2 below, beyond the 0.1 ray
    public void PlayerJumpsOnlyWhenARayReachesTheGround(float x, float y, float jumpSpeed)
    {
        // The box spans half a unit each side of x and its bottom is at y - 1: at x 50.4 it covers
        // 49.9 to 50.9, past the ground's end at 50.
        Player.position = new Vector3(x, y);
        Input.keysHeld.Add(KeyCode.Space);
        scene.player.SendMessage("FixedUpdate");
        Assert.Equal(jumpSpeed, Body.velocity.y);
    }

    [Theory]
    [InlineData(-1, 2, 45, -1, true)] // up-left: 135 degrees, mirrored
    [InlineData(1, 0, 315, 1, false)] // down-right
    public void HandTurnsToTheMouseAndAimingLeftFlipsBodyAndBall(float x, float y, float handAngle, float facing, bool flipX)
    {
        // Relative to the player at (0, 1), Pointer(1, 0) points along (1, -1), which is -45
        // degrees, and the stub's Euler wraps that to 315.
        Input.mousePosition = Pointer(x, y);
        scene.player.SendMessage("FixedUpdate");
        Assert.Equal(handAngle, scene.hand.transform.localRotation.eulerAngles.z, 3);
        Assert.Equal(facing, Player.localScale.x);
        Assert.Equal(flipX, scene.ball.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void AnimatorPlaysTheStateThatMovementAimAndJumpPick()
    {
        Assert.Equal("Idle", Frame());
        Assert.Equal("Walk", Frame(KeyCode.D));
        Input.mousePosition = Pointer(-1, 1);
        Assert.Equal("ReverseRun", Frame(KeyCode.D, KeyCode.LeftShift));
        Assert.Equal("Run", Frame(KeyCode.A, KeyCode.LeftShift));
        Frame(KeyCode.Space);
        Assert.Equal("JumpUp", Frame(KeyCode.Space));
    }

    [Fact]
    public void LeftButtonBreaksTheBlockUnderThePointer()
    {
        // Cell (2, 3) covers x from 2 to 3 and y from 3 to 4, so Pointer(2.5, 3.5) lands at its
        // centre.
        scene.tilemap.SetTile(new Vector3Int(2, 3, 0), new TileBase());
        Input.mousePosition = Pointer(2.5f, 3.5f);
        Input.mouseButtonsHeld[0] = true;
        scene.Frame();
        Assert.Null(scene.tilemap.GetTile(new Vector3Int(2, 3, 0)));
    }

    [Fact]
    public void RightButtonPlacesTheTileNumberedInTheFieldAndBadTextKeepsIt()
    {
        foreach (string text in new[] { "1", "", "abc" })
        {
            scene.field.GetComponent<InputField>().text = text;
            scene.player.SendMessage("Update");
        }
        // x -2.5 floors to cell -3; the expected Stone is tile 1, the last numeric text, so the
        // later "" and "abc" left it chosen.
        Input.mousePosition = Pointer(-2.5f, 3.5f);
        Input.mouseButtonsHeld[1] = true;
        scene.Frame();
        Assert.Equal("Stone", scene.tilemap.GetTile(new Vector3Int(-3, 3, 0)).name);
    }

    [Fact]
    public void RepositionPutsThePlayerAt50By100()
    {
        scene.player.GetComponent<PlayerScript>().reposition();
        Assert.Equal(new Vector3(50, 100), Player.position);
    }
}
