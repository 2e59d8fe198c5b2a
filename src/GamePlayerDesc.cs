using System.Xml;
using UnityEngine;

/// <summary>
/// One playable golfer type read from the GamePlayer XML table.
/// </summary>
public class GamePlayerDesc
{
    public enum eGAME_PLAYER_TYPE
    {
        eNORMAL_PLAYER, //  트레버싱 플레이어
        eMAN_PLAYER, // 남자_골드
        eWOMAN_PLAYER // 여자_골드
    }

    /// <summary>
    /// 플레이어ID
    /// </summary>
    public int PlayerID { get; protected set; }

    /// <summary>
    /// 플레이어 타입
    /// </summary>
    public eGAME_PLAYER_TYPE PlayerType { get; protected set; }

    /// <summary>
    /// 플레이어 이름
    /// </summary>
    public string PlayerName { get; protected set; }

    /// <summary>
    /// 플레이어 설명
    /// </summary>
    public string Description { get; protected set; }

    /// <summary>
    /// 플레이어 Prefab 이름
    /// </summary>
    public string PlayerPrefabName { get; protected set; }

    public virtual void LoadFromXmlNode(XmlNode node)
    {
        PlayerID = node.GetXmlNodeValueInt(@".//ID");
        // Type must spell an eGAME_PLAYER_TYPE member name.
        PlayerType = node.GetXmlNodeValueEnum<eGAME_PLAYER_TYPE>(@".//Type");
        PlayerName = node.GetXmlNodeValue(@".//Name");
        Description = node.GetXmlNodeValue(@".//Description");
        // PlayerPrefabName holds the prefab name used to spawn this golfer.
        PlayerPrefabName = node.GetXmlNodeValue(@".//PlayerPrefabName");
    }
}
