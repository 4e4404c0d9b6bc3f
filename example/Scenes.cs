// The game's two scenes, built in code as the Unity editor would hold them: just the objects that the
// scripts find, look up or are wired to, with their names, tags, colliders, blank clips and sprites.
// No game logic lives here. The main scene's map is in the README.
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The objects that the last built scene holds, shown or hidden, by name.</summary>
    public static readonly Dictionary<string, GameObject> Objects = new();

    public static void Register()
    {
        // Registration order is the build index: menu is 0 and mainscene is 1, the index that the
        // SceneLoader's scene field holds.
        SceneManager.Register("menu", Menu);
        SceneManager.Register("mainscene", Main);
    }

    /// <summary>
    /// The parent is set before the position, and the parent setter keeps world coordinates, so x,
    /// y and z are world coordinates even for children. A second object with the same name replaces
    /// the first in Objects.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, z);
        return Objects[name] = g;
    }

    /// <summary>
    /// The box is axis-aligned and centred on the object's position, so Box(22, 1.3f, 1) at y 0.65
    /// spans heights 0 to 1.3.
    /// </summary>
    static GameObject Box(this GameObject g, float x, float y, float z, bool trigger = false)
    {
        var collider = g.AddComponent<Collider>();
        collider.size = new Vector3(x, y, z);
        collider.isTrigger = trigger;
        return g;
    }

    static T With<T>(this GameObject g) where T : Component, new() => g.AddComponent<T>();

    static AudioClip Clip(string name, float length = 1) => new(name, length);

    /// <summary>Sets a private [SerializeField] field, as the editor would.</summary>
    static void Serialized(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static void Menu()
    {
        // Objects holds only the scene being built, so each build starts with it empty.
        Objects.Clear();
        Make("Buttons").With<Buttons>();
        var loader = Make("SceneLoader").With<SceneLoader>();
        Serialized(loader, "scene", 1);
        Serialized(loader, "loadingText", Make("LoadingText").With<Text>());
        // Both scenes build their own AudioManager with the same two clips.
        Music();
    }

    static void Music()
    {
        var music = Make("AudioManager");
        music.With<AudioSource>();
        var manager = music.With<AudioManager>();
        manager.tension1 = Clip("tension1", 30);
        manager.tension2 = Clip("tension2", 40);
    }

    static void Main()
    {
        Objects.Clear();
        // The player: body, eyes, the hand's places and the UI.
        var player = Make("Player", 0, 1, 0);
        // The controller is 2 high and centred at y 1, so its bottom is at 0 and it starts
        // standing on the ground.
        player.AddComponent<CharacterController>().size = new Vector3(0.6f, 2, 0.6f);
        var cam = Make("Main Camera", 0, 1.6f, 0, player);
        // placeHolder is 1 ahead of the eyes and a child of the camera, so it moves and turns with
        // the view.
        Make("placeHolder", 0, 1.6f, 1, cam);
        var gunMesh = Make("GunMesh", 0.3f, 1.3f, 0.6f, cam);
        player.With<FpsController>().cam = cam;
        var ray = player.With<P_Raycast>();
        ray.fpsCam = cam.With<Camera>();
        (ray.crossLittle, ray.crossBig, ray.croosSelected) = (new Sprite("crossLittle"), new Sprite("crossBig"), new Sprite("croosSelected"));
        var canvas = Make("Canvas");
        ray.crosshair = Make("Crosshair", parent: canvas).With<Image>();
        ray.crosshair.sprite = ray.crossLittle;
        canvas.With<pausePanelBtn>().pausePanel = Make("PausePanel", parent: canvas);
        canvas.With<TutorialSc>().tutorialPanel = Make("TutorialPanel", parent: canvas);
        var caughtPanel = Make("CaughtPanel", parent: canvas);
        var sky = Make("SkyBoxManager").With<SkyBoxManager>();
        (sky.skybox, sky.skybox2) = (new Material("skyDay"), new Material("skyNight"));
        Music();

        // Made before the shotgun, so that the press that picks it up does not fire it.
        var gun = Make("GunManager").With<GunManager>();
        gun.gameObject.With<AudioSource>();

        // The table in front of the player, x 3 to 25, with the carriable objects, the shotgun and
        // the gun cave's three placeholders on it.
        Make("Table", 14, 0.65f, 2).Box(22, 1.3f, 1);
        // Items stand 2 apart from x 4: Axe at 4, Shotgun (index 4) at 12, Book at 18. At y 1.5 a
        // 0.4 box has its bottom at 1.3, the table's top, so each item rests there from the start.
        string[] carriable = { "Axe", "RedKey", "Crowbar", "GreenKey", "Shotgun", "Ball", "Vase", "Book" };
        for (int i = 0; i < carriable.Length; i++)
        {
            var item = Make(carriable[i], 4 + 2 * i, 1.5f, 2).Box(0.4f, 0.4f, 0.4f);
            item.With<Rigidbody>();
            // Index 4, the Shotgun, gets ObjShotgun instead of Obj.
            if (i != 4) item.With<Obj>();
        }
        var shotgun = Objects["Shotgun"];
        shotgun.With<ObjShotgun>().GunMesh = gunMesh;
        (gun.RealGun, gun.fireSound) = (shotgun, Clip("fire"));
        gun.spawnPoint = Make("GunSpawnPoint", 0, 1.6f, 2, cam).transform;
        gun.bulletSpawn = Make("BulletSpawn", 0, 1.6f, 0.6f, cam).transform;
        gun.textAmmo = Make("AmmoText", parent: canvas).With<Text>();
        // The bullet is made with new rather than Make, so it is not in Objects, and after
        // MakePrefab it is not in the scene either; shots are copies of it.
        gun.Bullet = new GameObject("Bullet") { tag = "bullet" }.Box(0.1f, 0.1f, 0.1f);
        gun.Bullet.With<Rigidbody>();
        gun.Bullet.MakePrefab();
        var ammo = Make("AmmoBox", 2, 1, -3).With<giveAmmo>();
        ammo.gameObject.With<AudioSource>();
        ammo.success = Clip("success");
        string[] held = { "Ball", "Vase", "Book" };
        // Placeholder1 to 3 stand at x 20, 22 and 24, each taking the name at the same index of
        // held. Their 0.5-high trigger boxes, centred at 1.55, span 1.3 to 1.8 and so sit right on
        // the table top.
        for (int i = 0; i < held.Length; i++)
            Make("Placeholder" + (i + 1), 20 + 2 * i, 1.55f, 2).Box(1, 0.5f, 1, trigger: true).With<PlaceholderSc>().objName = held[i];
        // The cave wall stands 2.5 behind the table's line, at z 4.5, and is 6 wide around x 22.
        Make("GunCaveOpener").With<GunCaveOpener>().cave = Make("GunCave", 22, 1.5f, 4.5f).Box(6, 3, 0.5f);

        // Doors: the front door (east), an inside door (west), the basement door (south-west).
        var doorSound = Clip("doorSound");
        var front = Door("FrontDoor", 32, 4);
        front.With<OutDoorScript>().doorSound = doorSound;
        // The boards and the padlock, at z 3.8, sit 0.2 in front of the door at z 4.
        var frontLock = front.With<DoorOpenScript>();
        (frontLock.desWood1, frontLock.desWood2, frontLock.padLock) = Boards("Front", 32, 3.8f);
        (frontLock.tips1, frontLock.tips2) = (Make("Tips1", parent: canvas), Make("Tips2", parent: canvas));
        Door("InsideDoor", -8, 4).With<DoorScript>().doorSound = doorSound;
        // The basement door is built without Door, so it has no Door tag, Animator or AudioSource.
        // Its boards, at z -5.8, sit 0.2 north of it.
        var basement = Make("BasementDoor", -4, 1.1f, -6).Box(1.2f, 2.2f, 0.2f).With<BasementDoorManager>();
        (basement.desWood1, basement.desWood2, basement.padLock) = Boards("Basement", -4, -5.8f);
        basement.basementStartPoint = Make("BasementStart", -30, 1, -10).transform;

        // The homeowner's house (west).
        var house = Make("MyHouse", -16, 1.5f, 5).Box(4, 3, 4).With<MyHousesc>();
        (house.houseSource, house.tickSound) = (house.gameObject.With<AudioSource>(), Clip("tick"));
        // The quest sign is a child of the house, 2 above it and just past its south face, which
        // lies at z 3.
        house.questSprite = Make("QuestSign", -16, 3.5f, 2.9f, house.gameObject).With<SpriteRenderer>();
        (house.noTick, house.OneTick, house.TwoTick) = (new Sprite("noTick"), new Sprite("OneTick"), new Sprite("TwoTick"));

        // The elevator (north): buttons on the shaft wall, the cabin with its fence and green
        // buttons, and the second floor at 5.22 behind it with the puzzle.
        Make("ElevatorWall", -2.65f, 2.5f, 9.9f).Box(4.7f, 5, 0.2f);
        var cabin = Make("Elevator", 1.7f, 0, 12).Box(4, 0.1f, 4);
        var elevator = cabin.With<Elevator>();
        cabin.With<AudioSource>();
        // The three shaft buttons are 0.2 deep at z 9.7, so they stand just in front of the wall's
        // face at 9.8. The engine, call and fence buttons run from x -4 to -2.
        elevator.engineButton = Make("engineButton", -4, 1.6f, 9.7f).Box(0.4f, 0.4f, 0.2f);
        elevator.engineButton.With<Animator>();
        elevator.fenceButton = Make("FenceButton", -2, 1.6f, 9.7f).Box(0.4f, 0.4f, 0.2f);
        elevator.button = Make("CallButton", -3, 1.6f, 9.7f).Box(0.4f, 0.4f, 0.2f);
        elevator.engineAudio = Make("EngineAudio", -4, 1, 10);
        // The fence and the green buttons are children of the cabin, so they move with it; the
        // coordinates given here are world ones.
        elevator.fence = Make("Fence", 1.7f, 1.05f, 10, cabin).Box(2.7f, 2, 0.1f);
        elevator.greenbuttonUp = Make("GreenButtonUp", 0, 1.65f, 13.8f, cabin).Box(0.3f, 0.3f, 0.2f);
        elevator.greenbuttonDown = Make("GreenButtonDown", 2.5f, 1.65f, 12, cabin).Box(0.2f, 0.3f, 0.3f);
        (elevator.start, elevator.stop, elevator.movement, elevator.engine) = (Clip("start"), Clip("stop"), Clip("movement", 3), Clip("engine"));
        // The floor spans x -2.3 to 5.7 and z 14 to 24, starting where the cabin ends at z 14.
        Make("SecondFloor", 1.7f, 5.17f, 19).Box(8, 0.1f, 10);
        var puzzle = Make("PuzzleButton", 0, 6, 21).Box(1, 1, 0.3f).With<secondFloorPuzzle>();
        puzzle.gameObject.With<AudioSource>();
        // The puzzle wall's bottom is at 6.82 - 1.6 = 5.22, on the second floor's top.
        puzzle.puzzleWall = Make("PuzzleWall", 0, 6.82f, 23).Box(4, 3.2f, 0.3f);
        (puzzle.button, puzzle.machine) = (Clip("button"), Clip("machine", 5));

        // The neighbour (far south) with its models, patrol points and start points.
        var neighbor = Make("Neighbor", 0, 1, -48).Box(0.8f, 2, 0.8f);
        neighbor.With<AudioSource>();
        neighbor.With<NavMeshAgent>();
        var follow = neighbor.With<N_Follow>();
        follow.nAnim = neighbor.With<Animator>();
        follow.NeighborHead = Make("NeighborHead", 0, 1.8f, -48, neighbor).transform;
        // The three models and both effects are children of the neighbour, placed where it stands,
        // so they follow it.
        follow.BunnyObj = Make("Bunny", 0, 1, -48, neighbor);
        follow.FrankesteinObj = Make("Frankestein", 0, 1, -48, neighbor);
        follow.devilObj = Make("devil", 0, 1, -48, neighbor);
        (follow.fxGreen, follow.fxRed) = (Make("fxGreen", 0, 1, -48, neighbor), Make("fxRed", 0, 1, -48, neighbor));
        // The outside patrol points lie between z -40 and -55, around the neighbour's start at
        // -48; the inside ones lie 30 further south.
        follow.patrolPoint = new[] { Make("PatrolOut1", -10, 1, -40).transform, Make("PatrolOut2", 10, 1, -40).transform, Make("PatrolOut3", 0, 1, -55).transform };
        follow.patrolPointIN = new[] { Make("PatrolIn1", -10, 1, -70).transform, Make("PatrolIn2", 10, 1, -70).transform, Make("PatrolIn3", 0, 1, -85).transform };
        follow.playerStartPoint = Make("PlayerStart", 0, 1, 0).transform;
        follow.neighborStartPoint = Make("NeighborStart", 0, 1, -48).transform;
        (follow.player, follow.CaughtPanel) = (player.transform, caughtPanel);
        (follow.ActionSong, follow.CaughtSong) = (Clip("ActionSong", 20), Clip("CaughtSong", 3));
    }

    /// <summary>
    /// The front and inside doors share this helper: each is tagged Door, has an Animator and an
    /// AudioSource, and is 2.2 high and centred at 1.1 so that it stands on the ground.
    /// </summary>
    static GameObject Door(string name, float x, float z)
    {
        var door = Make(name, x, 1.1f, z).Box(1.2f, 2.2f, 0.2f);
        door.tag = "Door";
        door.With<Animator>();
        door.With<AudioSource>();
        return door;
    }

    /// <summary>Two boards and a padlock nailed across a door.</summary>
    static (GameObject, GameObject, GameObject) Boards(string door, float x, float z) => (
        Make(door + "Board1", x, 1, z).Box(1.4f, 0.2f, 0.1f),
        Make(door + "Board2", x, 0.5f, z).Box(1.4f, 0.2f, 0.1f),
        Make(door + "Padlock", x + 0.4f, 1.3f, z).Box(0.2f, 0.2f, 0.1f));
}
