/*
 * Drives the main scene through Play's commands and checks three kinds of door by the lines they
 * print and the fields they set. The inside door opens and closes on E or take, and also for the
 * neighbour. The front and basement doors stay shut until their boards and then their padlock are
 * removed. Each test begins with Start, which discards earlier output, so a Count sees only the
 * current test's run. Counts only grow within a test, so each expected number includes the earlier
 * opens and closes.
 */
using UnityEngine;
using Xunit;
using static Play;

public class DoorTests
{
    [Fact]
    public void InsideDoorOpensAndClosesWhenLookedAtWithinReachAndForTheNeighbour()
    {
        Start();
        Walk("Horizontal", -1, 4);
        Walk("Vertical", -1, 0.5f);
        // From this spot the door is out of view or reach, so pressing E and take must print no
        // InsideDoor animator line at all.
        Do("key E", "take");
        Assert.DoesNotContain("InsideDoor animator", Printed);
        Walk("Vertical", 1, 0.75f);
        // TakeLookingAtNothing also asserts that no "Exception" was printed, so a ray that hits
        // nothing must be handled before the door is tried.
        TakeLookingAtNothing();
        Do("key E");
        Assert.Equal(1, Count("InsideDoor animator: open"));
        Assert.Equal(1, Count("InsideDoor plays doorSound"));
        // One second after opening, take closes the door, which brings the close count to 1 while
        // the open count stays at 1.
        Do("wait 1", "take");
        Assert.Equal(1, Count("InsideDoor animator: close"));

        Walk("Vertical", -1, 2);
        Do("wait 3");
        var neighbor = Get("Neighbor").transform;
        // The neighbour is put back beside the door on every frame so that its own movement cannot
        // carry it away. The open count must already be 2 on frame 1 and still be 2 on frame 145,
        // so the door opens once for the neighbour and does not reopen while it stays there.
        for (int frame = 1; frame <= 160; frame++)
        {
            neighbor.position = new Vector3(-8, 1, 2);
            Do("wait");
            if (frame == 1 || frame == 145) Assert.Equal(2, Count("InsideDoor animator: open"));
        }
        Assert.Equal(2, Count("InsideDoor animator: close"));
    }

    [Fact]
    public void FrontDoorNeedsTheAxeThenTheRedKeyThenOpensLikeTheOthers()
    {
        Start();
        Walk("Horizontal", 1, 3);
        Do("take");
        Walk("Horizontal", 1, 13);
        Do("take");
        // openDoor is false while the boards and the padlock are in place, and doorOpen is checked
        // separately once the opening has run.
        var frontLock = Script<DoorOpenScript>("FrontDoor");
        Assert.False(frontLock.openDoor);
        Assert.True(Get("Tips1").activeSelf);
        Assert.DoesNotContain("Board1 gets a Rigidbody", Printed);
        // Turn(90) holds mX at 45 for one frame, so the first item is thrown off to the side and
        // the view is then turned back to face the door.
        Turn(90);
        Do("throw");
        Turn(-90);

        Walk("Vertical", 1, 0.75f);
        Do("key E", "take");
        TakeLookingAtNothing();
        Assert.DoesNotContain("FrontDoor animator", Printed);
        Walk("Vertical", -1, 0.75f);

        Walk("Horizontal", -1, 14);
        Do("take");
        Walk("Horizontal", 1, 14);
        Do("take");
        // A single take here makes both boards fall, shown by their Rigidbody lines, and the hint
        // switches from Tips1 to Tips2.
        Assert.Contains("FrontBoard1 gets a Rigidbody", Printed);
        Assert.Contains("FrontBoard2 gets a Rigidbody", Printed);
        Assert.True(Get("Tips2").activeSelf && !Get("Tips1").activeSelf);
        Turn(-90);
        Do("throw");
        Turn(180);
        // Holding mY at -24 for one frame tips the view down so take can reach an item low down,
        // and +24 restores the pitch.
        Do("axis mY -24", "wait", "axis mY 0", "take", "axis mY 24", "wait", "axis mY 0");
        Turn(-90);
        Do("take");
        Assert.Contains("FrontPadlock gets a Rigidbody", Printed);
        Assert.Equal(1, Count("FrontDoor animator: open"));
        Assert.Equal(1, Count("FrontDoor plays doorSound"));
        Assert.False(frontLock.doorOpen);
        // The animator opens at once, but doorOpen turns true only after a wait of about a second.
        Do("wait 1.1");
        Assert.True(frontLock.doorOpen);
        Assert.False(Get("Tips1").activeSelf || Get("Tips2").activeSelf);
        // Destinations are compared by their text form, and the neighbour's agent must be heading
        // to one of the patrolPointIN points.
        var inside = Script<N_Follow>("Neighbor").patrolPointIN.Select(p => p.position.ToString());
        Assert.Contains(Script<UnityEngine.AI.NavMeshAgent>("Neighbor").destination.ToString(), inside);

        Turn(90);
        Do("throw");
        Turn(-90);
        Walk("Vertical", 1, 0.75f);
        Do("take");
        Assert.Equal(1, Count("FrontDoor animator: close"));
        // After closing, waiting 1.2 s and pressing E opens the door a second time.
        Do("wait 1.2", "key E");
        Assert.Equal(2, Count("FrontDoor animator: open"));
    }

    [Fact]
    public void BasementNeedsTheCrowbarThenTheGreenKeyThenTakesThePlayerIn()
    {
        Start();
        Walk("Horizontal", 1, 5);
        Do("take");
        Walk("Horizontal", -1, 7);
        Walk("Vertical", -1, 2);
        Do("take");
        var basement = Script<BasementDoorManager>("BasementDoor");
        Assert.False(basement.openDoor);
        Assert.DoesNotContain("Board1 gets a Rigidbody", Printed);

        Walk("Vertical", 1, 2);
        Walk("Horizontal", 1, 6);
        // The first tool is thrown here and the next item is taken after the thrown one has had a
        // second to drop.
        Do("throw", "wait 1", "take");
        Walk("Horizontal", -1, 6);
        Walk("Vertical", -1, 2);
        Do("take");
        Assert.Contains("BasementBoard1 gets a Rigidbody", Printed);
        Assert.Contains("BasementBoard2 gets a Rigidbody", Printed);

        Do("throw");
        Walk("Vertical", 1, 2);
        Walk("Horizontal", 1, 6);
        Do("axis mY -24", "wait", "axis mY 0", "take", "axis mY 24", "wait", "axis mY 0");
        Walk("Horizontal", -1, 6);
        Walk("Vertical", -1, 2);
        Do("take");
        Assert.Contains("BasementPadlock gets a Rigidbody", Printed);
        // The player is not moved when the padlock falls. Only after 1.1 s does it stand exactly
        // at BasementStart, and a 0.5 s walk then carries it away again, so it is not held there.
        Assert.NotEqual(Position("BasementStart"), Position("Player"));
        Do("wait 1.1");
        Assert.Equal(Position("BasementStart"), Position("Player"));
        Walk("Vertical", 1, 0.5f);
        Assert.NotEqual(Position("BasementStart"), Position("Player"));
        Assert.DoesNotContain("second Rigidbody", Printed);
    }
}
