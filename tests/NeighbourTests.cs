/*
 * Checks the neighbour's patrol, chase, catch, stun, pause and restart. The checks read its
 * NavMeshAgent destination and speed, its private fields through Play.Field, and its printed
 * animator and sound lines. The Player and Neighbor are often moved directly to force a distance
 * instead of walking there.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;

public class NeighbourTests
{
    static N_Follow Neighbour => Script<N_Follow>("Neighbor");
    static NavMeshAgent Agent => Script<NavMeshAgent>("Neighbor");
    /// <summary>
    /// Target reads the private randCount again on every use, so it always names the patrol point
    /// currently chosen. An index outside patrolPoint would throw here.
    /// </summary>
    static Vector3 Target => Neighbour.patrolPoint[Field<int>(Neighbour, "randCount")].position;

    [Fact]
    public void PatrolsOutsidePointsAndStartsAsTheBunny()
    {
        Start();
        Assert.True(Get("Bunny").activeSelf);
        Assert.False(Get("Frankestein").activeSelf || Get("devil").activeSelf || Get("fxGreen").activeSelf || Get("fxRed").activeSelf);
        Assert.Equal(Target, Agent.destination);
        // The neighbour patrols at speed 2 and goes idle within 20 s, within 5 units of its point
        // and with speed 0. No second walk has begun 2.9 s later, but one starts within 30 s,
        // toward a point more than 5 units away.
        Assert.Equal(2, Agent.speed);
        Until(() => Count("Neighbor animator: idle") == 1, 20);
        Assert.True(Vector3.Distance(Target, Position("Neighbor")) <= 5);
        Assert.Equal(0, Agent.speed);
        Do("wait 2.9");
        Assert.Equal(1, Count("Neighbor animator: walk"));
        Until(() => Count("Neighbor animator: walk") == 2, 30);
        Assert.Equal(Target, Agent.destination);
        Assert.True(Vector3.Distance(Target, Position("Neighbor")) > 5);

        // With fewer inside points than outside ones, the door opening still sends it to an inside point.
        Neighbour.patrolPointIN = Neighbour.patrolPointIN.Take(1).ToArray();
        // Setting randCount to 2 puts it past the end of the one-element inside array, so indexing
        // patrolPointIN with it directly would throw.
        typeof(N_Follow).GetField("randCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Neighbour, 2);
        Script<DoorOpenScript>("FrontDoor").doorOpen = true;
        Do("wait");
        Assert.DoesNotContain("Exception", Printed);
        Assert.Equal(Neighbour.patrolPointIN[0].position, Agent.destination);
    }

    [Fact]
    public void ChasesWithinTenThenFollowsAboutEightSecondsAfterLosingThePlayer()
    {
        Start();
        Do("axis Vertical -1");
        // The player backs toward the neighbour until it starts running, for at most 40 s or 2000
        // frames.
        Until(() => Printed.Contains("Neighbor animator: run"), 40);
        Do("axis Vertical 0", "wait");
        Assert.Contains("Neighbor plays ActionSong", Printed);
        Assert.Equal(5, Agent.speed);
        Assert.Equal(Position("Player"), Agent.destination);
        Assert.Equal(1, Field<int>(Neighbour, "stage"));
        // The player is moved 150 along z, far out of range. At 7.5 s the agent still heads to the
        // player. At 8.5 s it is back on patrol at speed 2, and stage stays 1.
        Get("Player").transform.position = new Vector3(0, 1, 150);
        Do("wait 7.5");
        Assert.Equal(Position("Player"), Agent.destination);
        Do("wait 1");
        Assert.Equal(Target, Agent.destination);
        Assert.Equal(2, Agent.speed);
        Assert.Equal(1, Field<int>(Neighbour, "stage"));
    }

    [Fact]
    public void CatchStopsTimeAndRespawnPutsBothBack()
    {
        Start();
        Walk("Vertical", -1, 1);
        Do("click RespawnBTN");
        // Walking back 1 s leaves the player near z -2, and pressing respawn before any catch
        // leaves it there.
        Assert.Equal(-2, Position("Player").z, 1);
        Do("axis Vertical -1");
        Until(() => Get("CaughtPanel").activeSelf, 40);
        Do("axis Vertical 0");
        Assert.Contains("Neighbor plays CaughtSong", Printed);
        Assert.Contains("interstitial ad shown", Printed);
        // Time keeps running for 1.45 s after the catch, while the neighbour's volume is already
        // 0. By 1.55 s the time scale is 0.
        Do("wait 1.45");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Script<AudioSource>("Neighbor").volume);
        Do("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        // Respawn hides the panel, restarts time and puts both characters at their start markers,
        // with the neighbour only required within 0.1. On the next frame it patrols again.
        Do("click RespawnBTN");
        Assert.False(Get("CaughtPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Position("PlayerStart"), Position("Player"));
        Assert.True(Vector3.Distance(Position("NeighborStart"), Position("Neighbor")) < 0.1f);
        Do("wait");
        Assert.Equal(Target, Agent.destination);
    }

    [Fact]
    public void TenBulletsStunItUntilItRecovers()
    {
        Start();
        Walk("Horizontal", 1, 6);
        Do("take");
        Walk("Horizontal", -1, 6);
        Turn(180);
        // The neighbour is placed 9 units behind the player, who faces it after Turn(180). Nine
        // hits leave its speed at 5, and the tenth makes it play dead with speed 0.
        Get("Neighbor").transform.position = new Vector3(0, 1, -9);
        Until(() => Printed.Contains("Neighbor animator: run"), 1);
        for (int shot = 0; shot < 9; shot++) Do("take");
        Do("wait 0.6");
        Assert.Equal(5, Agent.speed);
        Do("take", "wait 0.6");
        Assert.Contains("Neighbor animator: dead", Printed);
        Assert.Equal(0, Agent.speed);
        // After 12 s it is still stopped and has caught no one. By 13.5 s it goes idle with speed
        // 5 and catches the player within 3 s.
        Do("wait 12");
        Assert.False(Get("CaughtPanel").activeSelf);
        Assert.Equal(0, Agent.speed);
        Do("wait 1.5");
        Assert.Contains("Neighbor animator: idle", Printed);
        Assert.Equal(5, Agent.speed);
        Until(() => Get("CaughtPanel").activeSelf, 3);
    }

    [Fact]
    public void PauseStopsTheWorldResumeAndRestartGoOn()
    {
        Start();
        Walk("Vertical", -1, 1);
        Do("click PauseBTN");
        Assert.True(Get("PausePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        var (player, neighbour) = (Position("Player"), Position("Neighbor"));
        // With the time scale at 0, a 1 s walk moves neither the player nor the neighbour.
        Walk("Vertical", -1, 1);
        Assert.Equal(player, Position("Player"));
        Assert.Equal(neighbour, Position("Neighbor"));
        Do("click ResumeBTN");
        Assert.False(Get("PausePanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Walk("Vertical", -1, 1);
        Assert.NotEqual(player, Position("Player"));
        // Restarting from the pause panel hides the panel, sets the time scale back to 1 and
        // returns both characters to their start markers.
        Do("click PauseBTN", "click RestartBTN");
        Assert.False(Get("PausePanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Position("PlayerStart"), Position("Player"));
        Assert.True(Vector3.Distance(Position("NeighborStart"), Position("Neighbor")) < 0.1f);
    }

    [Fact]
    public void EndGameRestartLoadsTheMainSceneAnew()
    {
        Start();
        Walk("Vertical", -1, 1);
        var before = Get("Player");
        Do("click endGameRestartBTN");
        // A count of 2 means the load from Start plus this one. The Player is a new object again
        // at z 0.
        Assert.Equal(2, Count("scene mainscene loaded"));
        Assert.NotSame(before, Get("Player"));
        Assert.Equal(0, Position("Player").z);
    }
}
