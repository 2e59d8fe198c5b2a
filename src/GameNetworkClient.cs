/// <summary>
/// Made by GameManager.LoadAssetDatas; the game reads no member of it.
/// </summary>
public class GameNetworkClient
{
}
