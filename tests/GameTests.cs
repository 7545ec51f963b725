/*
 * Plays the example's levels through the host's own command strings and checks what the game's
 * scripts did to the objects. Play loads a level and types commands, Type adds more to the scene
 * already loaded, and Of, Active and FailedText read results back by object name. Time moves only
 * through run commands, at 0.02 seconds a frame, so run 250 is five seconds. Loading clears the
 * engine's scene, but the GlovalScripts fields are static and keep their values from test to test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    Dictionary<string, GameObject> scene;

    // Loads the example's scene for the level and types the commands as a player would.
    void Play(int level, params string[] commands) { scene = Scene.Load(level); Type(commands); }
    /// <summary>
    /// Splits on single spaces, unlike Main, so commands here need exactly one space between words.
    /// </summary>
    void Type(params string[] commands) { foreach (var c in commands) Program.Command(scene, c.Split(' ')); }
    T Of<T>(string name) where T : Component => scene[name].GetComponent<T>();
    bool Active(string name) => scene[name].activeSelf;
    string FailedText => Of<Text>("LevelFailedText").text;

    [Fact]
    public void KeyboardFliesThePlaneAndAirBrakesSlowIt()
    {
        // Repeat wraps a small negative z turn to just under 360, which is why the roll is checked
        // as z above 180.
        Play(0, "move Plane 0 5 0", "axis Horizontal 1", "run 50");
        var plane = scene["Plane"].transform;
        var speed = Of<AeroplaneController>("Plane").speed;
        Assert.True(plane.position.z > 0 && plane.eulerAngles.z > 180 && speed > 0);
        Assert.Equal(5f, GlovalScripts.player_height_val);
        // The stub brakes at 40 per second, so ten braking frames take off up to 8 units of speed.
        Type("button Fire1 1", "run 10");
        Assert.True(Of<AeroplaneController>("Plane").speed < speed);
    }

    [Fact]
    public void TiltIsClampedBeforeItIsSharedAndScaledAfter()
    {
        // turnSpeed 45 times 0.02 is 0.9 degrees. One frame must therefore leave z at 358.65,
        // which is 1.5 × 0.9 the negative way from the unclamped tilt, and x at 1.8, while the
        // shared inputs read 1.
        Play(0, "set - GlovalScripts gv_zoom_flag false", "set Plane AeroplaneUserControl2Axis tilte_flag true", "tilt 5 1.5 0", "run");
        Assert.Equal((1f, 1f), (GlovalScripts.inp_X, GlovalScripts.inp_Y));
        var turn = Of<AeroplaneController>("Plane").turnSpeed * Time.deltaTime;
        Assert.Equal(360 - 1.5f * turn, scene["Plane"].transform.eulerAngles.z, 3);
        Assert.Equal(2f * turn, scene["Plane"].transform.eulerAngles.x, 3);
    }

    [Theory]
    [InlineData("false", 0.6f)]
    [InlineData("true", 0.2f)]
    public void ZoomSmoothsTiltSlower(string zoom, float share)
    {
        // One frame of tilt 1 must carry inp_X 0.6 of the way with zoom off and 0.2 with it on.
        // The last command turns zoom off again for the tests that follow.
        Play(0, "set - GlovalScripts gv_zoom_flag " + zoom, "tilt 1 -0.5 0", "run", "set - GlovalScripts gv_zoom_flag false");
        Assert.Equal(share, GlovalScripts.inp_X, 4);
    }

    [Fact]
    public void AutoModeSendsNothingOnTheKeyboardPath()
    {
        Play(0, "run", "set - GlovalScripts gv_auto_mode_flag true", "axis Horizontal 1");
        var position = scene["Plane"].transform.position;
        Type("run 10");
        Assert.Equal(position, scene["Plane"].transform.position);
        Assert.Equal(Vector3.zero, scene["Plane"].transform.eulerAngles);
    }

    [Fact]
    public void GearGoesUpAboveThirtyAndDownBelow()
    {
        Play(0, "run", "move Plane 0 40 0", "run");
        Assert.True(Of<Animator>("Plane").GetBool("GearUp"));
        Type("move Plane 0 20 0", "run");
        Assert.True(Of<Animator>("Plane").GetBool("GearDown") && !Of<Animator>("Plane").GetBool("GearUp"));
    }

    [Theory]
    [InlineData(0, false, -1f)]
    [InlineData(3, true, -1f)]
    [InlineData(1, false, 1f)]
    public void EachGroupOfLevelsStartsWithItsGearAndDoors(int level, bool gearUp, float doorSpeed)
    {
        // Level 0 must start with the gear down and the doors at speed -1, level 3 starts 40 up
        // with the gear raised, and level 1 sets the doors to speed 1.
        Play(level, "run");
        Assert.Equal(gearUp, Of<Animator>("Plane").GetBool("GearUp"));
        Assert.Equal(!gearUp, Of<Animator>("Plane").GetBool("GearDown"));
        Assert.Equal(doorSpeed, Of<Animation>("Plane")["RampDoorsOpen"].speed);
    }

    [Fact]
    public void GearChangesOnlyOnCrossingThirty()
    {
        // Height exactly 30 moves the gear neither way: from down it stays down, and after 31 has
        // raised it, 30 keeps it up.
        Play(0, "run", "move Plane 0 30 0", "run");
        Assert.False(Of<C17Controller>("Plane").isGearUp);
        Type("move Plane 0 31 0", "run", "move Plane 0 30 0", "run");
        Assert.True(Of<C17Controller>("Plane").isGearUp);
    }

    [Fact]
    public void DemoAlternatesTakeOffAndLandingEveryFiveSeconds()
    {
        Play(0, "set Plane C17Controller DemoStart true", "run");
        Assert.True(Of<Animator>("Plane").GetBool("GearUp"));
        Type("run 250");
        Assert.True(Of<Animator>("Plane").GetBool("GearDown") && Of<Animation>("Plane")["RampDoorsOpen"].speed == 1);
        Type("run 250");
        Assert.True(Of<Animator>("Plane").GetBool("GearUp") && Of<Animation>("Plane")["RampDoorsOpen"].speed == -1);
    }

    [Fact]
    public void ClockFailsTheLevel()
    {
        Play(0, "set GameManager GameManager Level_clockTime 3", "run 250");
        Assert.True(Active("LevelFailedPanel"));
    }

    [Fact]
    public void ClockFailsOnceBelowOneSecond()
    {
        // Each frame takes 0.02 off, so 1.03 reads 1.01 after the first frame and the timer still
        // runs. The second frame takes it to 0.99, below one, and fails the level.
        Play(0, "set GameManager GameManager Level_clockTime 1.03", "run");
        Assert.True(Of<GameManager>("GameManager").allowTimer);
        Type("run", "run 101");
        Assert.True(Active("LevelFailedPanel"));
        scene["LevelFailedPanel"].SetActive(false);
        // Hidden by hand, the panel must stay hidden for 200 more frames, and the clock must have
        // stopped at 0.99.
        Type("run 200");
        Assert.False(Active("LevelFailedPanel"));
        Assert.Equal(0.99f, Of<GameManager>("GameManager").Level_clockTime, 3);
    }

    [Fact]
    public void ResultScreenComesTwoSecondsAfterTheResult()
    {
        // Coroutines resume before time advances, so a 2 second wait from time 0 ends on frame
        // 101, when time reads 2.00; run 99 stops two frames short.
        Play(1, "hit Person Car", "run 99");
        Assert.False(Active("LevelFailedPanel"));
        Type("run 2");
        Assert.True(Active("LevelFailedPanel") && !Active("LevelCompletePanel"));
    }

    [Fact]
    public void FirstLoadPointHandsOverToTheSecondVehicle()
    {
        Play(1, "enter Car LoadPoint1", "run 60");
        Assert.True(Active("Cam2") && !Active("Camera"));
        Assert.True(scene["Car"].rigidbody.isKinematic && !scene["Car2"].rigidbody.isKinematic);
        Assert.True(scene["LoadPoint2"].collider.enabled);
    }

    [Fact]
    public void PersonWalksToTheCarAndBoards()
    {
        Play(1, "enter Car PickupPoint", "run 10");
        Assert.True(scene["Person"].transform.position.z < 20 && Of<Animator>("Person").GetBool("Walk"));
        // The same hit fails the level when the person stands still, but once the pickup point has
        // set the person walking, it boards them instead.
        Type("hit Person Car", "run 150");
        Assert.True(Of<GoToCar>("Person").pickedUp && !Active("Person") && !Active("LevelFailedPanel"));
    }

    [Fact]
    public void StrikingThePersonFailsOnceWithItsText()
    {
        // Only the first strike writes the message: with the text cleared, a second hit leaves it
        // empty.
        Play(1, "hit Person Car");
        Assert.Equal("Try not to hit the person.", FailedText);
        Assert.True(Of<Text>("LevelFailedText").enabled && Of<AudioSource>("Person").isPlaying && Of<Animator>("Person").GetBool("Die"));
        Of<Text>("LevelFailedText").text = "";
        Type("hit Person Car");
        Assert.Equal("", FailedText);
    }

    [Fact]
    public void ParachuteOpensAndTheGliderGlidesUntilLanded()
    {
        // speedFactor 10 for 10 frames of 0.02 seconds moves the glider 2 units along z, and after
        // landing it stays at 2.
        Play(3, "click OpenParachute", "run 10");
        Assert.True(Of<ParagliderCollision>("Glider").parachuteOpened);
        Assert.Equal(2f, scene["Glider"].transform.position.z, 3);
        Type("hit Glider LandZone", "run 10");
        Assert.Equal(2f, scene["Glider"].transform.position.z, 3);
    }

    [Fact]
    public void ParachuteDoesNotOpenAfterFreeFall()
    {
        // Dropping to 400 from the start at 800 counts as free fall, so the button no longer opens
        // the parachute and the land zone stays hidden.
        Play(3, "move Glider 0 400 0", "run", "click OpenParachute");
        Assert.False(Of<ParagliderCollision>("Glider").parachuteOpened);
        Assert.False(Active("LandZone"));
    }

    [Fact]
    public void LandingAfterEveryCheckpointCompletesTheLevel()
    {
        // Entering Checkpoint1 twice counts once, so two distinct checkpoints give 2, and run 101
        // reaches the result screen.
        Play(3, "click OpenParachute", "enter Glider Checkpoint1", "enter Glider Checkpoint1", "enter Glider Checkpoint2", "hit Glider LandZone", "run 101");
        Assert.Equal(2, Of<ParagliderCollision>("Glider").checkpointsVisited);
        Assert.True(Active("LevelCompletePanel") && !Active("LevelFailedPanel"));
    }

    [Fact]
    public void LandingShortOfTheCheckpointsFails()
    {
        Play(3, "enter Glider Checkpoint1", "hit Glider LandZone", "run 101");
        Assert.Equal("You must visit all the checkpoints.", FailedText);
        Assert.True(Active("LevelFailedPanel") && scene["Glider"].rigidbody.isKinematic);
    }

    [Fact]
    public void HittingAnObjectIsBlamedOnOpeningTooLowOnlyAfterFreeFall()
    {
        Play(3, "run", "hit Glider Plane");
        Assert.Equal("Try not to hit other objects.", FailedText);
        Play(3, "move Glider 0 400 0", "run", "hit Glider Plane");
        Assert.Equal("Open parachute at a greater height.", FailedText);
    }

    [Theory]
    [InlineData("60 0 0", true)]
    [InlineData("300 0 0", true)]
    [InlineData("0 0 100", true)]
    [InlineData("0 0 260", true)]
    [InlineData("50 0 270", false)]
    [InlineData("320 0 90", false)]
    public void TiltingTheOpenGliderPastTheLimitsFails(string angles, bool fails)
    {
        // The cases put the limits between 50 and 60 degrees of x and between 90 and 100 of z,
        // both ways round, since 300 is -60 and 260 is -100.
        Play(3, "click OpenParachute", "turn GliderBody " + angles, "run");
        Assert.Equal(fails, FailedText == "Try to keep it straight.");
        // Lifted on the first frame alone, however long it stays tilted.
        var lifted = scene["GliderBody"].transform.position;
        Type("run 2");
        Assert.Equal(lifted, scene["GliderBody"].transform.position);
    }

    [Fact]
    public void SplashSoundStartsOnceBelowMinusTen()
    {
        // Below -10 the splash shows and the splash clip plays; clearing the clip and running
        // again checks that it is not set a second time.
        Play(3, "move Glider 0 -11 0", "run");
        var audio = Of<AudioSource>("Glider");
        Assert.True(Active("Splash") && audio.isPlaying && audio.clip == Of<ParagliderCollision>("Glider").splashSound);
        audio.clip = null;
        Type("run");
        Assert.Null(audio.clip);
    }

    [Fact]
    public void CameraTurnsToThePersonThenTheCar()
    {
        Play(1, "enter Car PickupPoint", "run");
        Assert.Same(scene["Person"].transform, Of<SmoothFollow>("Camera").target);
        Type("hit Person Car", "run");
        Assert.Same(scene["Car"].transform, Of<SmoothFollow>("Camera").target);
    }

    [Fact]
    public void CameraClosesOnTheDroppedPerson()
    {
        Play(2, "run", "click Drop", "run");
        Assert.Same(scene["Person"].transform, Of<SmoothFollow>("Camera").target);
        Assert.Equal(15f, Of<SmoothFollow>("Camera").distance);
    }

    [Theory]
    [InlineData("-1", 2f)]
    [InlineData("1", 1f)]
    [InlineData("0", 2.2f)]
    public void ForceZSetsTheHeightDampingUnderTheParachute(string forceZ, float damping)
    {
        Play(3, "set UI UIController paragliderForceZ " + forceZ, "set Camera SmoothFollow heightDamping 2.3", "click OpenParachute", "run");
        Assert.Equal(damping, Of<SmoothFollow>("Camera").heightDamping, 4);
    }

    [Fact]
    public void SparkSitsAtItsWheel()
    {
        Play(1, "move Wheel 1 2 3", "turn Wheel 0 90 0", "run 2");
        Assert.Equal(new Vector3(1, 2, 3), scene["Spark"].transform.position);
        Assert.Equal(new Vector3(0, 90, 0), scene["Spark"].transform.eulerAngles);
    }

    [Fact]
    public void FinishedTireMarkWaitsFadesAndGoes()
    {
        // 240 frames are 4.8 seconds, short of the 5 second tireMarkTime, so the mark is still
        // opaque. After 1000 frames, 20 seconds, it is destroyed.
        Play(1, "run 240");
        Assert.Equal(1f, Of<MeshFilter>("TireMark").mesh.colors[0].a);
        Type("run 760");
        Assert.False(scene["TireMark"]);
    }

    [Fact]
    public void TireMarkGoesOnlyWhenEveryVertexIsTransparentAndItIsDone()
    {
        Play(1, "set TireMark TireMarkScript done false", "run 1000");
        Assert.Equal(1f, Of<MeshFilter>("TireMark").mesh.colors[0].a);
        Play(1);
        Of<MeshFilter>("TireMark").mesh.colors = new[] { new Color(0, 0, 0, 1), new Color(0, 0, 0, 0.1f) };
        // One vertex at alpha 0.1 must not let the mark go within 7 seconds.
        Type("run 350");
        Assert.True(scene["TireMark"]);
    }
}
