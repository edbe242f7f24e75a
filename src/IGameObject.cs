/// <summary>
/// Anything that can report an integer instance ID through getInstanceID.
/// </summary>
public interface IGameObject {
    int getInstanceID();
}
