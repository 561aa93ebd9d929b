/*
 * Game tuning values are static readonly fields that need no instance, while the in-app product
 * list is an instance field reached through the Singleton base.
 */
using UnityEngine;
using System.Collections.Generic;

public class Configs : Singleton<Configs>
{
    public enum InAppIds
    {
        /// <summary>
        /// Zero is the enum's default, so an unset id reads as Unknown; Recovery and DoubleMoney
        /// follow as 2 and 3.
        /// </summary>
        Unknown = 0,
        Magnet = 1,
        Recovery,
        DoubleMoney
    }

    public static readonly int RecoveryCount = 5;
    public static readonly int MagnetsCount = 10;
    public static readonly int LotteryCount = 5;

    public static readonly int TwitterClickReward = 10000;
    public static readonly int FBClickReward = 10000;
    public static readonly int VideoReward = 2500;
    
    public static readonly int InitialMoneyAmount = 50000;

    public static readonly int LicensePlatePrice = 15000;
    public static readonly int LotteryStockingReward = 3;

    // id'шники in-app покупок
    public readonly List<InAppProduct> products = new List<InAppProduct>
    {
        new InAppProduct
        {
            // The product id is the enum member's name, so Magnet becomes the string "Magnet".
            productId       = InAppIds.Magnet.ToString(),
            storeProductId  = "musclerun.magnet"
        },
        new InAppProduct
        {
            productId       = InAppIds.Recovery.ToString(),
            storeProductId  = "musclerun.recovery5"
        }
    };
}
