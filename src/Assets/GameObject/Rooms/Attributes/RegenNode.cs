/// <summary>
/// An empty behaviour deriving from OgreBehaviour that declares no members of its own.
/// </summary>
public class RegenNode : OgreBehaviour {
}
