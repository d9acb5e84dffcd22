/*
 * Runs xUnit tests that drive the game through text commands given to Program.Run, such as play,
 * quit, menu, wait with seconds, keys, mouse and click, then check the resulting scenes, audio,
 * HUD text, panels, bodies and spinners. The constructor calls Program.Start before each test, so
 * every test begins on the main menu with fresh state. Level, Lift, Person and Texts build on
 * this: Level enters the level, Lift puts a body at a chosen spot at rest, and the others read
 * objects back from the live scene. Private state such as movementSpeed is reached by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests() => Program.Start();

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Single throws unless exactly one Npc has this name, so a test fails early if the level's
    /// people are renamed or duplicated.
    /// </summary>
    static Npc Person(int number) => Object.FindObjectsOfType<Npc>().Single(n => n.name == "Person " + number);
    static AudioSource Music => AudioManager.instance.GetComponent<AudioSource>();
    /// <summary>
    /// Joins the text of every Text component with " | ", so the HUD assertions depend on the order
    /// in which the Text objects are found.
    /// </summary>
    static string Texts() => string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text));

    static Player Level()
    {
        Program.Run("play");
        return Find<Player>();
    }

    /// <summary>
    /// Zeroing the velocity as well as moving the body keeps earlier motion from carrying it off
    /// the spot the test chose.
    /// </summary>
    static void Lift(Component body, Vector3 position)
    {
        body.transform.position = position;
        body.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    [Fact]
    public void PlayLoadsTheLevel()
    {
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Level();
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitOnTheMenuQuitsTheApplication()
    {
        Program.Run("quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MusicPlaysItsQueueInOrderAndPausesAndPlaysOneShots()
    {
        Assert.Equal("intro", Music.clip.name);
        // The queued loop clip is expected to follow the intro once 4.5 seconds have passed; the
        // later wait of 7 seconds checks that Pause holds.
        AudioManager.QueueAudioClip(AudioManager.instance.loopClip);
        Program.Run("wait 4.5");
        Assert.Equal("loop", Music.clip.name);
        AudioManager.Pause();
        Program.Run("wait 7");
        Assert.False(Music.isPlaying);
        AudioManager.UnPause();
        Assert.True(Music.isPlaying);
        AudioManager.PlayOneShotAudioClip(0);
        // One-shot index 0 is expected to play the intro clip.
        Assert.Equal("intro", Music.playingOneShots.Single().name);
    }

    [Fact]
    public void LevelMusicFollowsTheIntroAndTheEndClipThenTheIntroFollowTheGame()
    {
        Level();
        // Waits add up: loop by 4 s, the end clip by 90 s, and the intro again by 93.5 s.
        Program.Run("wait 4");
        Assert.Equal("loop", Music.clip.name);
        Program.Run("wait 86");
        Assert.Equal("end", Music.clip.name);
        Program.Run("wait 3.5");
        Assert.Equal("intro", Music.clip.name);
    }

    [Fact]
    public void LevelCountsThePeopleAndCountsDownOnTheHud()
    {
        Level();
        Program.Run("wait 1");
        Assert.Equal(GameObject.Find("Enemies").transform.childCount, Find<GameManager>().TotalPeopleHuggedToWin);
        // The HUD is expected to show 0 of 6 and 88 on the timer after one second of play.
        Assert.Equal("People Hugged: 0 / 6 | Timer: 88", Texts());
    }

    [Fact]
    public void MovementKeysPushThePlayerAndRun()
    {
        Player player = Level();
        HumanInput input = player.GetComponent<HumanInput>();
        Program.Run("keys 1 0");
        Program.Run("wait 1");
        Assert.True(player.transform.position.x > 5);
        Assert.True(input.animator.GetBool("IsRun") && player.GetComponentInChildren<ParticleSystem>().isPlaying);
        Program.Run("keys 0 0");
        Assert.False(input.animator.GetBool("IsRun") || player.GetComponentInChildren<ParticleSystem>().isPlaying);
        // Sets the private speed to 60 by reflection; the test then expects Move with one unit to
        // the right to shift the player by exactly that unit, within 0.001.
        typeof(Human).GetField("movementSpeed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, 60f);
        Vector3 at = player.transform.position;
        player.Move(Vector3.right);
        Assert.True(Vector3.Distance(at + Vector3.right, player.transform.position) < 0.001f);
    }

    [Fact]
    public void PlayerFacesTheMouse()
    {
        Player player = Level();
        // These mouse positions are expected to turn the player to face +x, then +z.
        Program.Run("mouse 30 -120");
        Assert.True(player.transform.forward.x > 0.99f);
        Program.Run("mouse 0 -80");
        Assert.True(player.transform.forward.z > 0.99f);
    }

    [Fact]
    public void ClickPouncesFromTheGroundOnlyAndTheHordePouncesToo()
    {
        Player player = Level();
        Npc member = Person(4);
        player.horde.Add(member);
        Program.Run("mouse 0 0");
        Program.Run("click");
        Vector3 launch = player.GetComponent<Rigidbody>().velocity;
        Assert.True(launch.z > 10 && launch.y > 0);
        Assert.True(member.GetComponent<Rigidbody>().velocity.y > 0);
        // Half a second after the launch the player is airborne, so the second click must not
        // launch again; vertical speed should only have dropped under gravity.
        Program.Run("wait 0.5");
        Vector3 before = player.GetComponent<Rigidbody>().velocity;
        Program.Run("click");
        Assert.True(player.GetComponent<Rigidbody>().velocity.y < before.y);
    }

    [Fact]
    public void AirbornePlayerHugsPeopleInReach()
    {
        Player player = Level();
        Npc person = Person(6);
        // Half a unit below the person's height the player is not expected to hug within 0.1 s;
        // four units above, it falls into reach and hugs within 3 s.
        Lift(player, person.transform.position + new Vector3(3, -0.5f, 0));
        Program.Run("wait 0.1");
        Assert.False(person.inHordList);
        Lift(player, person.transform.position + new Vector3(3, 4, 0));
        Program.Run("wait 3");
        Assert.True(person.inHordList);
        Assert.Equal(new Human[] { person }, player.horde);
        Assert.Equal(1, Find<GameManager>().TotalPeopleHugged);
        Color colour = person.GetComponentInChildren<Renderer>().materials[0].color;
        // A hugged person's first material is expected to be red.
        Assert.True(colour.r > 0.9f && colour.g < 0.1f);
    }

    [Fact]
    public void HordePounceHugsPeopleNearAMemberAndWins()
    {
        Player player = Level();
        Npc member = Person(1);
        // The player first lands on Person 1 so it joins the horde, then is sent far away, so only
        // a pounce by that member can hug the five others placed 3 units from it.
        Lift(player, member.transform.position + new Vector3(0, 4, 0));
        Program.Run("wait 0.1");
        Lift(player, new Vector3(0, 0.5f, -120));
        foreach (Npc person in Object.FindObjectsOfType<Npc>().Where(n => n != member))
            Lift(person, member.transform.position + new Vector3(3, 0, 0));
        Program.Run("mouse 0 0");
        Program.Run("click");
        Assert.Equal(6, Find<GameManager>().TotalPeopleHugged);
        // White at alpha 100/255 is the win panel colour, as in HuggingEveryoneShowsTheWinPanel.
        Assert.Equal(new Color(1, 1, 1, 100f / 255f), Find<Image>().color);
    }

    [Fact]
    public void PeopleFleeWhenNearWanderWhenFarAndStopInTheHorde()
    {
        Player player = Level();
        Npc near = Person(6), far = Person(4), member = Person(1);
        // Marked as a horde member and set at rest, Person 1 is expected to stay within 0.01 of
        // where it started.
        member.inHordList = true;
        Lift(member, member.transform.position);
        Vector3 nearStart = near.transform.position, farStart = far.transform.position, memberStart = member.transform.position;
        // The player is placed 20 units along +z from the near person, which is then expected to
        // move more than one unit in -z, away from it.
        Lift(player, nearStart + new Vector3(0, -0.5f, 20));
        Program.Run("wait 1.5");
        Assert.True(nearStart.z - near.transform.position.z > 1);
        Assert.True(Vector3.Distance(far.transform.position, farStart) > 1);
        Assert.True(Vector3.Distance(member.transform.position, memberStart) < 0.01f);
    }

    [Fact]
    public void LosingShowsTheRedPanelAndStopsTime()
    {
        Level();
        Program.Run("wait 90");
        // Red at alpha 100/255 is the lose panel colour.
        Assert.Equal(new Color(1, 0, 0, 100f / 255f), Find<Image>().color);
        Assert.Equal("People Hugged: 0/6 | Time: 0 | Menu", Texts());
        Assert.Equal(0, Time.timeScale);
        Program.Run("wait 1");
        // Assert.Single with a value checks that the end clip appears exactly once among the
        // queued clips.
        Assert.Single(AudioManager.instance.audioClips, AudioManager.instance.endClip);
        Program.Run("menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HuggingEveryoneShowsTheWinPanel()
    {
        Player player = Level();
        foreach (Npc person in Object.FindObjectsOfType<Npc>())
            Lift(person, new Vector3(0, 1, 0));
        Lift(player, new Vector3(0, 5, 0));
        Program.Run("wait 1");
        Assert.Equal(new Color(1, 1, 1, 100f / 255f), Find<Image>().color);
        Assert.StartsWith("People Hugged: 6/6 | Time: 8", Texts());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Player player = Level();
        Program.Run("keys 0 1");
        Program.Run("wait 2");
        Vector3 target = player.transform.position + new Vector3(0, 150, -40);
        // The camera is expected within 5 units of a point 150 above and 40 behind the player.
        Assert.True(Vector3.Distance(Camera.main.transform.position, target) < 5);
    }

    [Fact]
    public void FleeNFearPushesAwayFromThePlayerWithinItsRadius()
    {
        // Reset clears the level so only the two objects made here take part.
        Engine.Reset();
        GameObject target = new GameObject("Target"), player = new GameObject("Player");
        target.AddComponent<Rigidbody>();
        player.transform.position = new Vector3(5, 0, 0);
        FleeNFear fear = target.AddComponent<FleeNFear>();
        fear.targetOb = target;
        fear.playerOb = player;
        fear.radius = 10;
        fear.maxVelocity = 4;
        fear.maxForce = 2;
        fear.maxSpeed = 10;
        Engine.Frame(1);
        // With the player 5 units away on +x and a radius of 10, one frame is expected to leave
        // the target moving at -6 on x.
        Assert.Equal(-6, target.GetComponent<Rigidbody>().velocity.x, 3);
        fear.radius = 1;
        Engine.Frame(1);
        // At radius 1 the player is out of reach, and the x velocity is expected to stay at -6.
        Assert.Equal(-6, target.GetComponent<Rigidbody>().velocity.x, 3);

        Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
        FleeNFear.Flee(Vector3.zero, new Vector3(5, 0, 0), 10, body, 4, 0, 4);
        FleeNFear.Seek(Vector3.zero, new Vector3(0, 0, 5), 10, body, 4, 0, 4);
        FleeNFear.Seek(Vector3.zero, new Vector3(0, 0, 50), 10, body, 4, 0, 4);
        Engine.Frame(1);
        // After one Flee from a point 5 away on x and two Seeks toward points 5 and 50 away on z,
        // the velocity is expected to read (-4, 0, 4) when compared as text.
        Assert.Equal(new Vector3(-4, 0, 4).ToString(), new Vector3(body.velocity.x, 0, body.velocity.z).ToString());
    }

    [Fact]
    public void SpinnersTurn()
    {
        // The menu spinner is expected to turn -60 degrees in 0.4 s; MOOOVE is timed after the
        // 90-second loss.
        Assert.Equal(-60, Turn<UIPlayer>("0.4"), 1);
        Level();
        Assert.Equal(1, Turn<spinWiggl>("1"), 1);
        Program.Run("wait 90");
        Assert.Equal(30, Turn<MOOOVE>("0.5"), 1);
    }

    // Degrees turned about Y while waiting.
    static float Turn<T>(string seconds) where T : Component
    {
        Transform spinner = Find<T>().transform;
        Quaternion before = spinner.rotation;
        Program.Run("wait " + seconds);
        // Expressing the new forward in the old frame leaves only the turn; Vector3.Angle is
        // unsigned, so the sign comes from x: a quarter turn to the right gives forward (1,0,0)
        // and 90, to the left -90. Turns past 180 degrees cannot be told apart.
        Vector3 forward = Quaternion.Inverse(before) * spinner.forward;
        return Vector3.Angle(Vector3.forward, forward) * (forward.x < 0 ? -1 : 1);
    }
}
