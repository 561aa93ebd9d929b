/*
 * Base for track pickups: each one registers with Player.backpack on Start and unregisters when
 * destroyed. It is collected when a collider under the player car's root enters its trigger, or
 * when OnReadyToDestroy is called. Collection deactivates it, runs the subclass OnPickUp, puts it
 * in the backpack and destroys the object.
 */
using UnityEngine;

public class ItemBase: MonoBehaviour {

    public ItemType type    = ItemType.Unknown;
    public bool magnetic    = false;
    
    public bool itemActive  = true;

    void Start()
    {
        Player.backpack.RegisterItem( this );
        Initialize();
    }

    void OnDestroy()
    {
        Player.backpack.UnRegisterItem( this );
    }

    /// <summary>
    /// Returns true once for an active magnetic item and clears itemActive, so the trigger ignores
    /// it afterwards.
    /// </summary>
    public bool OnMagnet()
    {
        bool attracted = itemActive && magnetic;
        if( attracted )
            itemActive = false;
        return attracted;
    }

    public void OnReadyToDestroy()
    {
        DoPickup();
        DestroyObject( gameObject );
    }

	void OnTriggerEnter(Collider col)
    {
        if( itemActive && col.transform.root.gameObject == PlayerCar.currentObject )
            OnReadyToDestroy();
	}
    
    // internal

    void DoPickup()
    {
        itemActive = false;
        OnPickUp();
        Player.backpack.Put( this );
    }

    protected virtual void Initialize() {}
    protected virtual void OnPickUp() {}

    // shared

    static public bool IsCashItem( ItemType type )
    {
        return type == ItemType.Cash;            
    }

}
