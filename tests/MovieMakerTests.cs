/*
 * Tests for a camera component that saves rendered frames as PNGs into a fresh folder and moves
 * the camera between preset poses, either by key or by a timed glide. Each test resets the engine,
 * and every TestCapture folder is deleted both before the test and on dispose, so frames from one
 * run never count in the next.
 */
using Assets.Scripts;

public class MovieMakerTests : IDisposable
{
    public MovieMakerTests()
    {
        Engine.Reset();
        Dispose();
    }

    public void Dispose()
    {
        foreach (var folder in Directory.GetDirectories(".", "TestCapture*"))
            Directory.Delete(folder, true);
    }

    /// <summary>
    /// Builds a capturing camera that renders to a 4 by 2 texture, plus one preset camera per
    /// argument placed at x and yawed 9x degrees about Y, so a preset at x 10 faces along +x.
    /// </summary>
    static MovieMaker NewMovieMaker(params float[] presetsX)
    {
        var camera = new GameObject().AddComponent<Camera>();
        camera.targetTexture = new RenderTexture(4, 2, 24);
        var movie = camera.gameObject.AddComponent<MovieMaker>();
        movie.CaptureFolder = "TestCapture";
        foreach (var x in presetsX)
        {
            var preset = new GameObject().AddComponent<Camera>();
            preset.transform.position = new Vector3(x, 0, 0);
            preset.transform.Rotate(new Vector3(0, 9 * x, 0));
            movie.Cameras.Add(preset);
        }
        return movie;
    }

    [Fact]
    public void CapturesOnePngPerFrameAtTheFixedStepIntoAnUnusedFolder()
    {
        NewMovieMaker().isCapturing = true;
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(1f / 60, Time.deltaTime);
        NewMovieMaker().isCapturing = true;
        Engine.Step(0.1f);
        Input.Press(KeyCode.F12);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(0, Time.captureFramerate);
        Assert.Equal(0.1f, Time.deltaTime);

        // Zero-padded frame numbers make name order match frame order. The first maker wrote three
        // frames; the second wrote one, into TestCapture1 because TestCapture was already taken.
        var files = Directory.GetFiles("TestCapture").Order().ToArray();
        Assert.Equal(3, files.Length);
        Assert.EndsWith($"frame {Time.frameCount - 2:D4}.png", files[2]);
        var png = File.ReadAllBytes(files[0]);
        Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
        // Bytes 19 and 23 are the low bytes of the big-endian width and height in the PNG header
        // chunk, so they must match the 4 by 2 texture.
        Assert.Equal((4, 2), (png[19], png[23]));
        Assert.Single(Directory.GetFiles("TestCapture1"));
    }

    [Fact]
    public void PresetKeysPutTheCameraAtThePosesTakenAtStart()
    {
        var movie = NewMovieMaker(5, 10);
        Engine.Step(0.1f);
        // Moving the preset after the first step must make no difference, because F2 goes to the
        // pose stored at start.
        movie.Cameras[1].transform.position = Vector3.zero;
        Input.Press(KeyCode.F2);
        Engine.Step(0.1f);
        Assert.Equal(10, movie.transform.position.x);
        Assert.Equal(1, movie.transform.forward.x, 4);
        Input.Press(KeyCode.F3);
        Engine.Step(0.1f);
        Assert.Equal(10, movie.transform.position.x);
    }

    [Fact]
    public void PanGlidesFromTheFirstPresetToTheSecond()
    {
        var movie = NewMovieMaker(0, 10);
        movie.CameraTransitionTime = 1;
        Engine.Step(0.25f);
        Input.Press(KeyCode.F5);
        for (int i = 0; i < 3; i++)
            Engine.Step(0.25f);
        Assert.Equal(5, movie.transform.position.x);
        Assert.Equal(MathF.Sqrt(0.5f), movie.transform.forward.x, 4);
        for (int i = 0; i < 4; i++)
            Engine.Step(0.25f);
        Assert.Equal(10, movie.transform.position.x);
    }
}
