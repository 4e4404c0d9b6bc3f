/*
 * Checks the shotgun, the ammo box, the placeholder puzzle that hides the gun cave, the button
 * that a bullet triggers, and the elevator. It drives the main scene with Play's helpers and reads
 * object state, UI text and printed lines. A precision argument is used where a body settles at a
 * known value, and a plain comparison where only the direction of motion matters. Timed events are
 * bracketed between two waits, so each sound must fall inside a known window.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

public class GunAndElevatorTests
{
    /// <summary>
    /// Bullets are counted at the moment of reading by searching for their clones, so the count
    /// covers every bullet still in the scene and no references need to be kept.
    /// </summary>
    static int Bullets => Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "Bullet(Clone)");

    [Fact]
    public void ShotgunPicksUpFiresWhileAmmoLastsAndThrows()
    {
        Start();
        Walk("Horizontal", 1, 6);
        TakeLookingAtNothing();
        // Picking up the gun hides the Shotgun object and shows GunMesh. The ammo text starts at
        // 30 and no bullet exists yet.
        Do("take", "wait");
        Assert.False(Get("Shotgun").activeSelf);
        Assert.True(Get("GunMesh").activeSelf);
        Assert.Equal("Ammo:30", Script<UnityEngine.UI.Text>("AmmoText").text);
        Assert.Equal(0, Bullets);

        // The first shot spawns a bullet at BulletSpawn moving at 13 along z (to three decimals),
        // plays the fire sound and lowers the ammo to 29.
        Do("take");
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(Position("BulletSpawn"), bullet.transform.position);
        Assert.Equal(13, bullet.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Contains("GunManager plays fire", Printed);
        Assert.Equal("Ammo:29", Script<UnityEngine.UI.Text>("AmmoText").text);
        // Thirty more presses with 29 rounds left fire 29 bullets, for a total of 30, so the last
        // press fires nothing once ammo reaches zero.
        for (int shot = 0; shot < 30; shot++) Do("take");
        Assert.Equal(30, Bullets);
        Assert.Equal("Ammo:0", Script<UnityEngine.UI.Text>("AmmoText").text);

        // Throwing shows the Shotgun object again with a non-kinematic Rigidbody and clears the
        // ammo text. After a second it rests at y 1.5, and take picks it up again.
        Do("throw", "wait");
        Assert.True(Get("Shotgun").activeSelf);
        Assert.False(Get("GunMesh").activeSelf);
        Assert.Equal("", Script<UnityEngine.UI.Text>("AmmoText").text);
        Assert.False(Script<Rigidbody>("Shotgun").isKinematic);
        Do("wait 1");
        Assert.Equal(1.5, Position("Shotgun").y, 2);
        Do("take");
        Assert.False(Get("Shotgun").activeSelf);
    }

    [Fact]
    public void AmmoPickupGivesFiveBulletsOnce()
    {
        Start();
        Walk("Horizontal", 1, 1);
        Do("axis Vertical -1");
        // Until with a 2 s limit runs at most 100 frames and fails if the success sound never
        // prints.
        Until(() => Printed.Contains("AmmoBox plays success"), 2);
        Do("axis Vertical 0");
        // The box is reached within 1.3 units, but the ammo still reads 30 at that moment. Only
        // 0.5 s later does it rise by 5 to 35, and the box object is then gone.
        Assert.True(Vector3.Distance(Position("Player"), Position("AmmoBox")) <= 1.3f);
        Assert.Equal(30, Script<GunManager>("GunManager").ammo);
        Do("wait 0.5");
        Assert.Equal(35, Script<GunManager>("GunManager").ammo);
        Assert.Null(GameObject.Find("AmmoBox"));
        // Walking back over the same spot gives no more ammo, and the sound printed only once.
        Walk("Vertical", 1, 1.5f);
        Walk("Vertical", -1, 1.5f);
        Assert.Equal(35, Script<GunManager>("GunManager").ammo);
        Assert.Equal(1, Count("AmmoBox plays success"));
    }

    [Fact]
    public void GunCaveOpensWhenEachPlaceholderHoldsItsObject()
    {
        Start();
        var holds = Enumerable.Range(1, 3).Select(i => Script<PlaceholderSc>("Placeholder" + i)).ToArray();
        Walk("Horizontal", 1, 7);
        Do("take");
        Walk("Horizontal", 1, 3);
        Walk("Vertical", 1, 0.5f);
        // Added turns true when the player steps up carrying the item and false when the player
        // steps back, so it follows the item's presence. After the throw it stays true even once
        // the player leaves.
        Assert.True(holds[0].Added);
        Walk("Vertical", -1, 0.5f);
        Assert.False(holds[0].Added);
        Walk("Vertical", 1, 0.5f);
        Do("throw", "wait 1");
        Walk("Vertical", -1, 0.5f);
        Assert.True(holds[0].Added);

        foreach (var held in holds.Skip(1))
        {
            Walk("Horizontal", -1, 2);
            Do("take");
            Walk("Horizontal", 1, 3);
            Walk("Vertical", 1, 0.5f);
            Do("throw", "wait");
            Walk("Vertical", -1, 0.5f);
            Assert.True(held.Added);
            // The expected value is true only before the last placeholder: GunCave stays active
            // after the second one is filled and turns inactive once the third holds its object.
            Assert.Equal(held != holds[2], Get("GunCave").activeSelf);
        }

        Walk("Horizontal", -1, 10);
        Do("take");
        Walk("Horizontal", 1, 8);
        Walk("Vertical", 1, 0.5f);
        Assert.True(holds[0].Added);
    }

    [Fact]
    public void BulletOnTheSecondFloorButtonRaisesTheWall()
    {
        Start();
        Walk("Horizontal", 1, 6);
        Do("take");
        // The carrying player is moved onto the second floor at (0, 6.27, 15). After 0.2 s to
        // settle, take fires a bullet that reaches the button.
        Get("Player").transform.position = new Vector3(0, 6.27f, 15);
        Do("wait 0.2", "take", "wait 1");
        Assert.Contains("PuzzleButton plays machine", Printed);
        Assert.Contains("PuzzleButton plays button", Printed);
        Assert.Contains("seversin bullet", Printed);
        // One second after the shot the wall is already above y 7. Ten seconds later it rests at y
        // 9.18 and z 23.
        Assert.True(Position("PuzzleWall").y > 7);
        Do("wait 10");
        Assert.Equal(9.18, Position("PuzzleWall").y, 2);
        Assert.Equal(23, Position("PuzzleWall").z);
    }

    [Fact]
    public void ElevatorRunsOnceItsEngineIsOn()
    {
        Start();
        var cabin = Get("Elevator").transform;
        Walk("Horizontal", -1, 1.5f);
        Walk("Vertical", 1, 4);
        Do("take", "wait 1");
        // Using the elevator before its engine is on must not play the start sound.
        Assert.DoesNotContain("Elevator plays start", Printed);
        Walk("Horizontal", -1, 0.5f);
        TakeLookingAtNothing();
        // Switching the engine on plays the engine sound, sets the engineButton animator to
        // interactable and activates EngineAudio.
        Do("take");
        Assert.Contains("Elevator plays engine", Printed);
        Assert.Contains("engineButton animator: interactable", Printed);
        Assert.True(Get("EngineAudio").activeSelf);

        Walk("Horizontal", 1, 0.5f);
        Do("take", "wait 1");
        Assert.DoesNotContain("Elevator plays start", Printed);
        Walk("Horizontal", 1, 0.5f);
        Do("take", "wait 4");
        Assert.True(Position("Fence").x < 0.5f);
        Walk("Horizontal", -1, 0.5f);
        // The start sound plays within 0.4 s and the movement sound only between 0.4 and 0.6 s.
        // The fence passes x 0.5 by 2.9 s, and the stop sound comes only after 3.1 s.
        Do("take", "wait 0.4");
        Assert.Contains("Elevator plays start", Printed);
        Assert.DoesNotContain("Elevator plays movement", Printed);
        Do("wait 0.2");
        Assert.Contains("Elevator plays movement", Printed);
        Do("wait 2.3");
        Assert.True(Position("Fence").x > 0.5f);
        Assert.DoesNotContain("Elevator plays stop", Printed);
        Do("wait 0.2");
        Assert.Contains("Elevator plays stop", Printed);
        Do("wait 17");
        Assert.True(cabin.position.y > 4);
        Do("take", "wait 15");
        Assert.True(cabin.position.y < 0.3f);

        Walk("Horizontal", 1, 1.5f);
        Walk("Vertical", 1, 2);
        // After a 20 s ride up and a 25 s ride down, the player stays 1.05 above the cabin, so the
        // player is carried with it.
        Do("take", "wait 20");
        Assert.True(cabin.position.y > 5.1f);
        Assert.Equal(cabin.position.y + 1.05f, Position("Player").y, 2);
        Turn(90);
        Do("take", "wait 25");
        Assert.True(cabin.position.y < 0.1f);
        Assert.Equal(cabin.position.y + 1.05f, Position("Player").y, 2);
    }
}
