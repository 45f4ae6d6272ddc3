// The start: does the engine's part. It builds the Christmas room in code, as the scene file would, and runs
// frames through the stand-in's Engine.Step while a short scripted input plays the player.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Buttons = SteamVR_Controller.ButtonMask;
using Object = UnityEngine.Object;

static class Program
{
    static GameObject At(float x, float y, float z, Transform parent = null)
    {
        var g = new GameObject();
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step(0.02f);
    }

    static void Main()
    {
        // The rooms, the door and the object that turns.
        var startingRoom = At(0, 0, 0);
        var startingTrigger = At(0, 0, 0);
        startingTrigger.AddComponent<StartingRoom>().myObject = startingRoom;
        var secondRoom = At(0, 0, 6);
        var secondTrigger = At(0, 0, 6);
        secondTrigger.AddComponent<RoomToggle>().myObject = secondRoom;
        var lights = At(0, 2, 6);
        secondTrigger.AddComponent<Deactivate>().myObject = lights;
        var door = At(0, 0, 4);
        var doorAnimator = door.AddComponent<Animator>();
        var doorAudio = door.AddComponent<AudioSource>();
        var doorActivator = door.AddComponent<DoorActivator>();
        doorActivator.openSound = new AudioClip();
        doorActivator.closeSound = new AudioClip();
        var turning = At(2, 1, 2).AddComponent<Rotation>();
        // The tree and a bauble that breaks into a crash effect.
        var tree = At(1, 1, 2);
        tree.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        var crashPrefab = GameObject.CreatePrefab();
        crashPrefab.AddComponent<ParticleSystem>();
        crashPrefab.AddComponent<Renderer>();
        var ball = At(0.3f, 1, 0.5f);
        ball.tag = "Pickable";
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.08f);
        ball.AddComponent<Renderer>().material = new Material();
        ball.AddComponent<BallBreakChecker>().CrashPrefab = crashPrefab;

        // The player: the platform, the head and two controllers.
        var platform = At(0, 0, 0);
        platform.AddComponent<ControllerCameraMovement>().CameraPlatform = platform;
        var head = At(0, 1.6f, 0, platform.transform);
        head.tag = "Player";
        head.AddComponent<Camera>();
        var headCollider = head.AddComponent<BoxCollider>();
        headCollider.size = new Vector3(0.2f, 0.2f, 0.2f);
        var hand = At(0.3f, 1, 0.3f, platform.transform);
        var pickup = hand.AddComponent<PickupObject>();
        hand.GetComponent<SteamVR_TrackedObject>().index = 1;
        pickup.ChristmasTree = tree;
        pickup.attachPoint = At(0, 0, 0, hand.transform).AddComponent<Rigidbody>();
        pickup.pickAudio = hand.AddComponent<AudioSource>();
        pickup.pickAudio.clip = new AudioClip();
        var pen = At(-0.3f, 1, 0.3f, platform.transform);
        pen.AddComponent<SteamVR_TrackedObject>().index = 2;
        var tinselPrefab = GameObject.CreatePrefab();
        tinselPrefab.AddComponent<MeshFilter>();
        pen.AddComponent<TinselDrawer>().TinselPrefab = tinselPrefab.AddComponent<TinselCreator>();

        // The movie camera and its two presets.
        var movieCamera = At(0, 2, -2).AddComponent<Camera>();
        movieCamera.targetTexture = new RenderTexture(64, 48, 24);
        var movie = movieCamera.gameObject.AddComponent<MovieMaker>();
        movie.Cameras.Add(At(0, 2, -3).AddComponent<Camera>());
        movie.Cameras.Add(At(3, 2, 3).AddComponent<Camera>());

        // Walk forward a little with the touchpad.
        var handDevice = SteamVR_Controller.Input(1);
        var penDevice = SteamVR_Controller.Input(2);
        handDevice.pressed = handDevice.touched = Buttons.Touchpad;
        handDevice.axis = new Vector2(0, 1);
        Frames(40);
        handDevice.pressed = handDevice.touched = 0;
        Frames(1);

        // Into the second room and through the door, where a physics engine would tell the triggers.
        startingTrigger.SendMessage("OnTriggerExit", headCollider);
        secondTrigger.SendMessage("OnTriggerEnter", headCollider);
        door.SendMessage("OnTriggerEnter", headCollider);
        Frames(10);
        Console.WriteLine("door open while passing: " + doorAnimator.GetBool("Open"));
        door.SendMessage("OnTriggerExit", headCollider);
        Frames(1);

        // Pick the bauble, now in reach, carry it to the tree and hang it there.
        handDevice.touched = Buttons.Trigger;
        Frames(1);
        hand.transform.position = tree.transform.position;
        Frames(1);
        handDevice.touched = 0;
        Frames(1);

        // Draw one short tinsel stroke.
        penDevice.touched = Buttons.Trigger;
        for (int i = 0; i < 10; i++)
        {
            pen.transform.localPosition += new Vector3(0.02f, 0, 0);
            Frames(1);
        }
        penDevice.touched = 0;
        Frames(1);

        // The movie camera: preset view 1, then capture three frames.
        Input.Press(KeyCode.F2);
        Frames(1);
        Input.Press(KeyCode.F12);
        Frames(3);
        Input.Press(KeyCode.F12);
        Frames(1);

        var forward = turning.transform.forward;
        Console.WriteLine($"turned: {Math.Atan2(forward.x, forward.z) * 180 / Math.PI:F1} degrees about Y");
        Console.WriteLine($"shown: starting room {startingRoom.activeSelf}, second room {secondRoom.activeSelf}, its lights {lights.activeSelf}");
        Console.WriteLine($"door open: {doorAnimator.GetBool("Open")}, sounds played: {doorAudio.played.Count}");
        Console.WriteLine($"bauble at {ball.transform.position}, {ball.tag}, hangs on the tree: {ball.GetComponent<Rigidbody>() == null}");
        var tinsel = Object.FindObjectsOfType<TinselCreator>().Single();
        Console.WriteLine($"tinsel vertices: {tinsel.GetComponent<MeshFilter>().mesh.vertices.Length}");
        var folder = Directory.GetDirectories(".", movie.CaptureFolder + "*").OrderBy(Directory.GetLastWriteTime).Last();
        Console.WriteLine($"frames written: {Directory.GetFiles(folder).Length} into {Path.GetFullPath(folder)}, movie camera at {movieCamera.transform.position}");
    }
}
