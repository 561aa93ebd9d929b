/*
 * Serializable description of one purchasable product, tying the store's identifier to a separate
 * productId with a quantity and a consumable type. Equality is by value: two instances are equal
 * when storeProductId, productId and quantity all match.
 */
using UnityEngine;

/// <summary>
/// Represents in-app product
/// </summary>
[System.Serializable]
public class InAppProduct {

    public enum IAPType {
        Consumable,
        NonConsumable
    }

    public IAPType Type;
	
	/// <summary>
	/// Unique id product using in api to purchase product
	/// </summary>
    public string storeProductId;

    public string productId;
    
    /// <summary>
    /// One unit per purchase unless set otherwise in the inspector.
    /// </summary>
    public int quantity = 1;
    
    public override string ToString() {
        return string.Format("[InAppProduct] IAPType: {0} storeId: {1} productId: {2} quantity: {3}", Type, storeProductId, productId, quantity);
    }
    
    public override bool Equals(System.Object obj) {
        if (obj == null) {
            return false;
        }
        
        InAppProduct p = obj as InAppProduct;
        // The cast to object makes the null test a reference comparison instead of re-entering the
        // overloaded operator.
        if ((System.Object)p == null) {
            return false;
        }
        
        return (this == p);
    }
    
    public override int GetHashCode() {
        return base.GetHashCode();
    }
    
    public static bool operator == (InAppProduct a, InAppProduct b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b)) {
            return true;
        }
        
        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null)) {
            return false;
        }
        
        // Type is not compared, so two products with the same ids and quantity are equal even if
        // one is Consumable and the other NonConsumable.
        return (a.storeProductId == b.storeProductId && a.productId == b.productId && a.quantity == b.quantity);
    }
    
    public static bool operator != (InAppProduct a, InAppProduct b) {
        return !(a == b);
    }
}
