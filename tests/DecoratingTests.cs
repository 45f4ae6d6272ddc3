public class DecoratingTests
{
    readonly GameObject controller, crashPrefab;
    readonly PickupObject pickup;
    readonly SteamVR_Controller.Device device;

    public DecoratingTests()
    {
        Engine.Reset();
        var tree = new GameObject();
        tree.transform.position = new Vector3(5, 0, 0);
        tree.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        controller = new GameObject();
        pickup = controller.AddComponent<PickupObject>();
        pickup.ChristmasTree = tree;
        pickup.attachPoint = new GameObject().AddComponent<Rigidbody>();
        pickup.attachPoint.transform.parent = controller.transform;
        pickup.pickAudio = controller.AddComponent<AudioSource>();
        pickup.pickAudio.clip = new AudioClip();
        // The tracked object is already on the controller here, added along with the PickupObject;
        // index 2 binds it to the device read next.
        controller.GetComponent<SteamVR_TrackedObject>().index = 2;
        device = SteamVR_Controller.Input(2);
        crashPrefab = GameObject.CreatePrefab();
        crashPrefab.AddComponent<ParticleSystem>();
        crashPrefab.AddComponent<Renderer>();
    }

    GameObject NewBall(float x, string tag = "Pickable")
    {
        var ball = new GameObject { tag = tag };
        ball.transform.position = new Vector3(x, 0, 0);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.02f, 0.02f);
        ball.AddComponent<Renderer>().material = new Material();
        ball.AddComponent<BallBreakChecker>().CrashPrefab = crashPrefab;
        return ball;
    }

    void Trigger(bool touched, Vector3 at)
    {
        controller.transform.position = at;
        device.touched = touched ? SteamVR_Controller.ButtonMask.Trigger : 0;
        Engine.Step(0.02f);
    }

    [Fact]
    public void PicksTheNearestPickableAndHangsItOnTheTreeLeavingACopy()
    {
        // The nearest ball is untagged, so the test expects the one at 0.05 to be taken rather
        // than the one at 0.08.
        NewBall(0.01f, "Untagged");
        var ball = NewBall(0.05f);
        NewBall(0.08f);
        Trigger(true, new Vector3(-1, 0, 0));
        Trigger(false, new Vector3(-1, 0, 0));
        Assert.Empty(pickup.pickAudio.played);
        // The press and release at x -1 played nothing, so this fresh press at the origin must
        // attach the ball to the attach point and sound once.
        Trigger(true, Vector3.zero);
        Assert.Same(pickup.attachPoint, ball.GetComponent<FixedJoint>().connectedBody);
        Assert.Single(pickup.pickAudio.played);

        // The trigger is still held, so there is no new press; the joint's offset of (0.05, 0, 0),
        // taken at the origin, puts the ball at 5.05, inside the tree's box.
        Trigger(true, new Vector3(5, 0.5f, 0));
        Trigger(false, new Vector3(5, 0.5f, 0));
        Assert.Equal(new Vector3(5.05f, 0.5f, 0), ball.transform.position);
        Assert.Null(ball.GetComponent<Rigidbody>());
        Assert.Equal("PickablePlaced", ball.tag);
        var copy = Object.FindObjectsOfType<BallBreakChecker>().Last().gameObject;
        Assert.Equal(new Vector3(0.05f, 0, 0), copy.transform.position);
        Assert.Null(copy.GetComponent<Rigidbody>());
        Assert.Null(copy.GetComponent<FixedJoint>());

        // A new press at the tree takes the hung ball back, and the release at the origin frees
        // it; the count of four is the three balls and one copy.
        Trigger(true, new Vector3(5, 0.5f, 0));
        Trigger(true, Vector3.zero);
        Trigger(false, Vector3.zero);
        Assert.NotNull(ball.GetComponent<Rigidbody>());
        Assert.Equal(4, Object.FindObjectsOfType<BallBreakChecker>().Length);
    }

    [Fact]
    public void ThrowsWithTheControllerVelocityTurnedIntoWorldSpace()
    {
        var ball = NewBall(0);
        controller.GetComponent<SteamVR_TrackedObject>().origin = new GameObject().transform;
        controller.GetComponent<SteamVR_TrackedObject>().origin.Rotate(new Vector3(0, 90, 0));
        // Turning by the origin's 90 degrees about Y takes (1, 0, 0) to (0, 0, -1) and the spin
        // (0, 0, 12) to (12, 0, 0).
        device.velocity = new Vector3(1, 0, 0);
        device.angularVelocity = new Vector3(0, 0, 12);
        Trigger(true, Vector3.zero);
        Trigger(false, Vector3.zero);
        var body = ball.GetComponent<Rigidbody>();
        Assert.Equal(-1, body.velocity.z, 4);
        Assert.Equal(12, body.angularVelocity.x, 4);
        Assert.Equal(12, body.maxAngularVelocity, 4);

        var still = NewBall(1);
        device.angularVelocity = Vector3.zero;
        Trigger(true, new Vector3(1, 0, 0));
        Trigger(false, new Vector3(1, 0, 0));
        Assert.Equal(7, still.GetComponent<Rigidbody>().maxAngularVelocity);
    }

    [Fact]
    public void OnlyAFreeBallOlderThanHalfASecondBreaks()
    {
        var ball = NewBall(1);
        ball.transform.Rotate(new Vector3(0, 30, 0));
        var held = NewBall(2);
        held.AddComponent<FixedJoint>().connectedBody = pickup.attachPoint;
        var hung = NewBall(3);
        Object.DestroyImmediate(hung.GetComponent<Rigidbody>());
        // Thirty frames of 0.02 s, then twenty more after the young ball is made: the first three
        // are 1.0 s old, the young one 0.4 s.
        for (int i = 0; i < 30; i++)
            Engine.Step(0.02f);
        var young = NewBall(4);
        for (int i = 0; i < 20; i++)
            Engine.Step(0.02f);
        foreach (var b in new[] { ball, held, hung, young })
            b.SendMessage("OnCollisionEnter", new Collision());
        Engine.Step(0.02f);

        Assert.Equal(new[] { held, hung, young }, Object.FindObjectsOfType<BallBreakChecker>().Select(b => b.gameObject));
        var crash = Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        Assert.Equal(ball.transform.position, crash.transform.position);
        Assert.Equal(ball.transform.forward.x, crash.transform.forward.x, 5);
        Assert.Same(ball.GetComponent<Renderer>().material, crash.GetComponent<Renderer>().material);
        // The crash must last 95 more frames (1.9 s) and be gone within the next ten (2.1 s).
        for (int i = 0; i < 95; i++)
            Engine.Step(0.02f);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        for (int i = 0; i < 10; i++)
            Engine.Step(0.02f);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
    }
}
