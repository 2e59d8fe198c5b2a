/// <summary>
/// Held by GameManager; the game reads no member of it.
/// </summary>
public class TextContainer
{
}
