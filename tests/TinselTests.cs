/// <summary>
/// Tests a controller script that, while the trigger is touched, extrudes a tube mesh behind the
/// controller from a prefab holding a mesh filter. The tracked object and the fake device share
/// index 3, so setting the device's button masks drives the drawer.
/// </summary>
public class TinselTests
{
    readonly GameObject controller;
    readonly SteamVR_Controller.Device device;

    public TinselTests()
    {
        Engine.Reset();
        controller = new GameObject();
        controller.AddComponent<SteamVR_TrackedObject>().index = 3;
        var prefab = GameObject.CreatePrefab();
        prefab.AddComponent<MeshFilter>();
        controller.AddComponent<TinselDrawer>().TinselPrefab = prefab.AddComponent<TinselCreator>();
        device = SteamVR_Controller.Input(3);
    }

    /// <summary>
    /// Touched and pressed are button bit masks; each step moves the controller along x at height 1
    /// and advances 0.02 s.
    /// </summary>
    void Step(ulong touched, float x, ulong pressed = 0)
    {
        controller.transform.position = new Vector3(x, 1, 0);
        (device.touched, device.pressed) = (touched, pressed);
        Engine.Step(0.02f);
    }

    static Mesh[] Meshes() => Object.FindObjectsOfType<TinselCreator>().Select(t => t.GetComponent<MeshFilter>().mesh).ToArray();

    [Fact]
    public void TriggerDrawsATubeThatGrowsEveryFiveCentimetres()
    {
        Step(SteamVR_Controller.ButtonMask.Trigger, 0);
        var first = Assert.Single(Meshes());
        Assert.Equal(36 * 4, first.vertices.Length);
        Assert.DoesNotContain(Meshes()[0].vertices, v => float.IsNaN(v.magnitude));
        Step(SteamVR_Controller.ButtonMask.Trigger, 0.03f);
        Assert.Equal(36 * 4, Meshes()[0].vertices.Length);
        // A move of 0.03 is under the 5 cm step, so no ring is added and the ring at the tip just
        // follows the controller.
        Assert.Equal(new Vector3(0.03f, 1, 0), Meshes()[0].vertices[3]);
        Step(SteamVR_Controller.ButtonMask.Trigger, 0.09f);

        var mesh = Meshes()[0];
        Assert.Same(first, mesh);
        Assert.Equal(2 * 36 * 4, mesh.vertices.Length);
        Assert.Equal(2 * 36 * 6, mesh.triangles.Length);
        Assert.Equal((2 * 36 * 4, 2 * 36 * 4), (mesh.normals.Length, mesh.uv.Length));
        // At 0.09 one 5 cm segment has been laid, which leaves 0.04 from that ring to the tip.
        Assert.Equal(0.04f, (mesh.vertices[^2] - mesh.vertices[^1]).magnitude, 4);
        Assert.DoesNotContain(mesh.normals, n => float.IsNaN(n.magnitude));
    }

    [Fact]
    public void ReleaseEndsATinselAndTheMenuButtonClearsThemAll()
    {
        Step(SteamVR_Controller.ButtonMask.Trigger, 0);
        Step(0, 0);
        Step(0, 0.2f);
        Assert.Equal(36 * 4, Assert.Single(Meshes()).vertices.Length);
        Step(SteamVR_Controller.ButtonMask.Trigger, 0.2f);
        Assert.Equal(2, Meshes().Length);

        Step(0, 0, SteamVR_Controller.ButtonMask.ApplicationMenu);
        Assert.Empty(Meshes());
        Step(SteamVR_Controller.ButtonMask.Trigger, 0);
        Assert.Single(Meshes());
    }
}
