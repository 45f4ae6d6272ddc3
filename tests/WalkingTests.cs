/// <summary>
/// Tests a script that moves the camera platform with the touchpad, toward where the head faces,
/// and stops it short of colliders. The head is a tagged child with a camera and a small box
/// collider, and the device at index 1 starts with the touchpad held forward.
/// </summary>
public class WalkingTests
{
    readonly GameObject platform, head;
    readonly SteamVR_Controller.Device device;

    public WalkingTests()
    {
        Engine.Reset();
        platform = new GameObject();
        head = new GameObject { tag = "Player" };
        device = SteamVR_Controller.Input(1);
        head.transform.parent = platform.transform;
        head.AddComponent<Camera>();
        head.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        platform.AddComponent<ControllerCameraMovement>().CameraPlatform = platform;
        device.pressed = device.touched = SteamVR_Controller.ButtonMask.Touchpad;
        device.axis = new Vector2(0, 1);
    }

    void AddController()
    {
        var controller = new GameObject();
        controller.transform.parent = platform.transform;
        controller.AddComponent<SteamVR_TrackedObject>().index = 1;
    }

    [Fact]
    public void TouchpadGlidesWhereTheHeadFacesUntilReleasedOrAWallIsNear()
    {
        AddController();
        Engine.Step(0.02f);
        Engine.Step(0.02f);
        // The platform moves 0.005 per 0.02 s step, so two steps give 0.01.
        Assert.Equal(0.01f, platform.transform.position.z, 5);
        head.transform.Rotate(new Vector3(0, 90, 0));
        Engine.Step(0.02f);
        Assert.Equal(0.005f, platform.transform.position.x, 5);
        device.axis = new Vector2(1, 0);
        Engine.Step(0.02f);
        // With the head yawed 90 degrees, pad right points along -z, so z falls from 0.01 to
        // 0.005.
        Assert.Equal(0.005f, platform.transform.position.z, 5);

        device.axis = new Vector2(0, 1);
        device.pressed = 0;
        Engine.Step(0.02f);
        Assert.Equal(0.005f, platform.transform.position.x, 5);
        device.pressed = SteamVR_Controller.ButtonMask.Touchpad;
        new GameObject().AddComponent<BoxCollider>().transform.position = new Vector3(1.5f, 0, 0);
        for (int i = 0; i < 300; i++)
            Engine.Step(0.02f);
        // A box at x 1.5 stops the platform about 0.3 short of x 1.
        Assert.InRange(1 - platform.transform.position.x, 0.295f, 0.3f);
    }

    [Fact]
    public void NothingMovesUntilATrackedObjectIsAmongTheChildren()
    {
        Engine.Step(0.02f);
        Assert.Equal(0, platform.transform.position.z);
        AddController();
        Engine.Step(0.02f);
        Assert.Equal(0.005f, platform.transform.position.z, 5);
    }
}
