/*
 * Checks the player's walking, turning, look limits and jump, the crosshair sprite, picking up
 * within reach and throwing, the house quest counter and the tutorial panel. Expected values are
 * derived from the walk speed and the pitch limit, so a change to either moves several assertions.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void WalksTurnsLooksWithinLimitsAndJumps()
    {
        Start();
        Walk("Vertical", 1, 1);
        Do("wait");
        // One second forward ends at z 2, which gives a speed of 2 per second. After Turn(90),
        // walking left for a second moves the player along +z to z 4.
        Assert.Equal(2, Position("Player").z, 2);
        Turn(90);
        Walk("Horizontal", -1, 1);
        Do("wait");
        Assert.Equal(2, Position("Player").z - 2, 1);
        Do("axis mY 10", "wait 1", "axis mY 0");
        // Pitching 10 per frame for a second stops at 85 degrees. The placeHolder then sits at 1.6
        // + sin 85° ≈ 2.596 looking up and about 0.604 looking down, one unit from a pivot at
        // height 1.6.
        Assert.Equal(1.6 + Math.Sin(85 * Math.PI / 180), Position("placeHolder").y, 2);
        Do("axis mY -10", "wait 1", "axis mY 0");
        Assert.Equal(1.6 - Math.Sin(85 * Math.PI / 180), Position("placeHolder").y, 2);
        Do("jump", "wait 0.2");
        Assert.True(Position("Player").y > 2);
        // Space also jumps once the player has landed, and a second later the player is back at y
        // 1.
        Do("wait 1", "key Space", "wait 0.2");
        Assert.True(Position("Player").y > 2);
        Do("wait 1");
        Assert.Equal(1, Position("Player").y, 3);
    }

    [Fact]
    public void CrosshairTellsWhatTheCameraLooksAt()
    {
        Start();
        var crosshair = Script<UnityEngine.UI.Image>("Crosshair");
        Walk("Horizontal", 1, 6);
        Assert.Equal("crossBig", crosshair.sprite.name);
        Walk("Horizontal", -1, 7);
        Assert.Equal("crossLittle", crosshair.sprite.name);
        Walk("Horizontal", 1, 3);
        Assert.Equal("crossBig", crosshair.sprite.name);
        Do("take", "wait");
        // The sprite names are compared exactly as they stand, croosSelected included.
        Assert.Equal("croosSelected", crosshair.sprite.name);
    }

    [Fact]
    public void PicksUpWithinReachCarriesAndThrows()
    {
        Start();
        Walk("Horizontal", 1, 2);
        // Take fails three ways here: looking at nothing, standing 0.25 s of walking too far back,
        // and facing away. Only facing the axe within reach picks it up.
        TakeLookingAtNothing();
        Assert.False(Script<Obj>("Axe").beingCarried);
        Walk("Vertical", -1, 0.25f);
        Do("take");
        Assert.False(Script<Obj>("Axe").beingCarried);
        Walk("Vertical", 1, 0.25f);
        Turn(-90);
        Do("take");
        Assert.False(Script<Obj>("Axe").beingCarried);
        Turn(90);
        Do("take");
        Assert.True(Script<Obj>("Axe").beingCarried);
        Assert.Contains(" Axe", Printed);
        // The carried axe is kinematic and follows placeHolder in z and, after the walk, in x.
        Assert.True(Script<Rigidbody>("Axe").isKinematic);
        Assert.Equal(Position("placeHolder").z, Position("Axe").z, 3);
        Walk("Horizontal", -1, 1);
        Assert.Equal(Position("placeHolder").x, Position("Axe").x, 3);
        Do("throw", "wait 2");
        Assert.False(Script<Obj>("Axe").beingCarried);
        // Two seconds after the throw the axe rests at y 0.2, beyond z 1.
        Assert.Equal(0.2, Position("Axe").y, 2);
        Assert.True(Position("Axe").z > 1);
    }

    [Fact]
    public void HomeownerTicksOnArrivalThenAfterThreeCarriedVisits()
    {
        Start();
        Walk("Horizontal", 1, 2);
        Do("take");
        Walk("Horizontal", -1, 10);
        var house = Script<MyHousesc>("MyHouse");
        var sign = Script<SpriteRenderer>("QuestSign");
        for (int visit = 1; visit <= 3; visit++)
        {
            Walk("Vertical", 1, 0.8f);
            // The count goes up once on each visit, when the player is 0.8 s in, and does not
            // change deeper inside. The sign shows OneTick for the first two visits and TwoTick on
            // the third, and the tick sound plays twice in all.
            Assert.Equal(visit, Field<int>(house, "count"));
            Walk("Vertical", 1, 0.3f);
            Assert.Equal(visit < 3 ? "OneTick" : "TwoTick", sign.sprite.name);
            Walk("Vertical", 1, 0.3f);
            Assert.Equal(visit, Field<int>(house, "count"));
            Walk("Vertical", -1, 1.4f);
        }
        Assert.Equal(2, Count("MyHouse plays tick"));
        Do("throw", "wait 1");
        Walk("Vertical", 1, 0.8f);
        // After the item is thrown, entering again and taking at nothing must not print an
        // exception.
        TakeLookingAtNothing();
    }

    [Fact]
    public void TutorialButtonClosesThePanel()
    {
        Start();
        Assert.True(Get("TutorialPanel").activeSelf);
        Do("click PlayTutorialBTN");
        Assert.False(Get("TutorialPanel").activeSelf);
    }
}
