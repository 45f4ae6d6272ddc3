// The scene and the frame are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RotationTests
{
    public RotationTests() => Engine.Reset();

    [Fact]
    public void TurnsAboutYByRotationSpeedPerSecond()
    {
        var rotation = new GameObject().AddComponent<Rotation>();
        for (int i = 0; i < 3; i++)
            Engine.Step(0.75f);

        // 20 degrees a second for 2.25 s is 45 degrees about Y: forward turns to (sin 45°, 0, cos 45°) and up stays up.
        var forward = rotation.transform.forward;
        Assert.Equal(MathF.Sqrt(0.5f), forward.x, 4);
        Assert.Equal(0, forward.y, 4);
        Assert.Equal(MathF.Sqrt(0.5f), forward.z, 4);
        Assert.Equal(0, rotation.transform.right.y, 4);
    }
}
