/*
 * Holds one row of gameplay tuning values read from a GamePenalty XML node: penalties for weather
 * and ground types, shot-count and near-pin rules, par and time values, grade thresholds, ad
 * rewards, coin and point caps, and a recharge time. Setters are protected, so outside code fills
 * the values only through LoadFromXmlNode, which a subclass can extend.
 */
using UnityEngine;
using System.Xml;

public class PenaltyDesc
{
    /// <summary>
    /// 패널티 ID
    /// </summary>
    public int ID { get; protected set; }

    public float ThunderPenalty { get; protected set; }

    public float RainPenalty { get; protected set; }

    /// <summary>
    /// 파워볼 맵 패널티
    /// </summary>
    public float PowerballPenalty { get; protected set; }

    public float SandPenalty { get; protected set; }

    public float GreenPenalty { get; protected set; }

    public float SnowPenalty { get; protected set; }

    public float WindPenalty { get; protected set; }

    public float ParStandTimeValue { get; protected set; }

    public float NearPinValue { get; protected set; }

    public int FullShotCount { get; protected set; }

    public float FullShotPenalty { get; protected set; }

    public float NearPinPenalty { get; protected set; }

    public float ParFailedValue { get; protected set; }

    public float TimeFailedValue { get; protected set; }

    public float BronzeValue { get; protected set; }

    public float SilverValue { get; protected set; }

    public float GoldValue { get; protected set; }

    public float AdRewardCoin { get; protected set; }

    public float AdRewardPoint { get; protected set; }

    public int MaxCoin { get; protected set; }

    public int MaxPoint { get; protected set; }

    public int RechargeTime { get; protected set; }

    /// <summary>
    /// The .// paths match a named element at any depth below the node, not only a direct child.
    /// </summary>
    public virtual void LoadFromXmlNode(XmlNode node)
    {
        // The ID becomes the manager's key; a later row with the same ID replaces the earlier one
        // in AddData.
        ID = node.GetXmlNodeValueInt(@".//ID");
        // Element names differ from property names: Thunder fills ThunderPenalty, and the other
        // weather and ground penalties follow the same pattern.
        ThunderPenalty = node.GetXmlNodeValueFloat(@".//Thunder");
        RainPenalty = node.GetXmlNodeValueFloat(@".//Rain");
        PowerballPenalty = node.GetXmlNodeValueFloat(@".//Powerball");
        SandPenalty = node.GetXmlNodeValueFloat(@".//Sand");
        GreenPenalty = node.GetXmlNodeValueFloat(@".//Green");
        SnowPenalty = node.GetXmlNodeValueFloat(@".//Snow");
        WindPenalty = node.GetXmlNodeValueFloat(@".//Wind");
        // ParStandTimeValue and NearPinValue read the ParStandTime and NearPinLength elements.
        ParStandTimeValue = node.GetXmlNodeValueFloat(@".//ParStandTime");
        NearPinValue = node.GetXmlNodeValueFloat(@".//NearPinLength");
        // Besides ID, FullShotCount, MaxCoin, MaxPoint and RechargeTime are read as ints; every
        // other value is read as a float.
        FullShotCount = node.GetXmlNodeValueInt(@".//FullShotCount");
        FullShotPenalty = node.GetXmlNodeValueFloat(@".//FullShotPenalty");
        NearPinPenalty = node.GetXmlNodeValueFloat(@".//NearPinPenalty");
        ParFailedValue = node.GetXmlNodeValueFloat(@".//ParFailedValue");
        TimeFailedValue = node.GetXmlNodeValueFloat(@".//TimeFailedValue");
        // BronzeValue, SilverValue and GoldValue are read independently; nothing here checks their
        // order.
        BronzeValue = node.GetXmlNodeValueFloat(@".//BronzeValue");
        SilverValue = node.GetXmlNodeValueFloat(@".//SilverValue");
        GoldValue = node.GetXmlNodeValueFloat(@".//GoldValue");
        AdRewardCoin = node.GetXmlNodeValueFloat(@".//AdRewardCoin");
        AdRewardPoint = node.GetXmlNodeValueFloat(@".//AdRewardPoint");
        MaxCoin = node.GetXmlNodeValueInt(@".//MaxCoin");
        MaxPoint = node.GetXmlNodeValueInt(@".//MaxPoint");
        RechargeTime = node.GetXmlNodeValueInt(@".//RechargeTime");
    }

}
