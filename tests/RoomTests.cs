/// <summary>
/// Tests trigger scripts that show or hide a room object, or open a door, only for colliders tagged
/// Player. Trigger messages are sent directly with SendMessage rather than through physics, and the
/// untagged collider shows that other bodies change nothing.
/// </summary>
public class RoomTests
{
    readonly Collider player, other;

    public RoomTests()
    {
        Engine.Reset();
        player = new GameObject { tag = "Player" }.AddComponent<BoxCollider>();
        other = new GameObject().AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Through dynamic, the room is assigned to a myObject member on whatever component T is; if T
    /// has no such member, the call fails at run time rather than at compile time.
    /// </summary>
    static GameObject NewTrigger<T>(GameObject room) where T : MonoBehaviour
    {
        var trigger = new GameObject();
        ((dynamic)trigger.AddComponent<T>()).myObject = room;
        return trigger;
    }

    [Fact]
    public void RoomsShowOnlyWhileThePlayerIsInside()
    {
        var room = new GameObject();
        var second = new GameObject();
        var triggers = new[] { NewTrigger<RoomToggle>(room), NewTrigger<Deactivate>(second) };
        // After the first step both rooms are hidden, before any trigger has fired.
        Engine.Step(0.1f);
        Assert.False(room.activeSelf || second.activeSelf);
        foreach (var trigger in triggers)
            trigger.SendMessage("OnTriggerEnter", other);
        Assert.False(room.activeSelf || second.activeSelf);
        foreach (var trigger in triggers)
            trigger.SendMessage("OnTriggerEnter", player);
        Assert.True(room.activeSelf && second.activeSelf);
        foreach (var trigger in triggers)
            trigger.SendMessage("OnTriggerExit", other);
        Assert.True(room.activeSelf && second.activeSelf);
        foreach (var trigger in triggers)
            trigger.SendMessage("OnTriggerExit", player);
        Assert.False(room.activeSelf || second.activeSelf);
    }

    [Fact]
    public void StartingRoomShowsUntilThePlayerLeavesAndAgainOnReturn()
    {
        var room = new GameObject();
        room.SetActive(false);
        var trigger = NewTrigger<StartingRoom>(room);
        // Unlike the other rooms, the starting room is shown at start even though it began
        // inactive.
        Engine.Step(0.1f);
        Assert.True(room.activeSelf);
        trigger.SendMessage("OnTriggerExit", player);
        Assert.False(room.activeSelf);
        trigger.SendMessage("OnTriggerEnter", player);
        Assert.True(room.activeSelf);
    }

    [Fact]
    public void DoorOpensAndClosesWithItsSounds()
    {
        var door = new GameObject();
        var animator = door.AddComponent<Animator>();
        var source = door.AddComponent<AudioSource>();
        var activator = door.AddComponent<DoorActivator>();
        activator.openSound = new AudioClip();
        activator.closeSound = new AudioClip();
        Engine.Step(0.1f);
        door.SendMessage("OnTriggerEnter", other);
        Assert.Empty(source.played);
        door.SendMessage("OnTriggerEnter", player);
        Assert.True(animator.GetBool("Open"));
        door.SendMessage("OnTriggerExit", player);
        Assert.False(animator.GetBool("Open"));
        // The open sound plays on entry and the close sound on exit, in that order and once each.
        Assert.Equal(new[] { activator.openSound, activator.closeSound }, source.played);
    }
}
