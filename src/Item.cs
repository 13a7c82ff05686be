/*
 * Defines the game's items, built by a factory that maps a category ID and a type ID to a subclass
 * and then fills in the fields they share. Buying and using an item pass a callback to the game's
 * BeginWait under a key, and that callback calls EndWait with the same key in a finally block. A
 * successful use applies the item's effect, decrements count and pushes the new state into
 * whichever UI component the container holds. Subclass constructors set power, image and the two
 * usage flags, and they override execute or executeInBatle to apply power to the player or to the
 * current battle.
 */
using System;
using UnityEngine;

public class Item {

	/// <summary>
	/// Assigned only in NewItem; the subclass constructors leave it unset.
	/// </summary>
	protected Game game;
	protected int categoryID;
	protected string name;
	protected string comment;
	protected int power;
	protected Sprite image;
	protected int typeID;
	protected GameObject container;
	protected int priceGold;
	protected int priceRuby;
	/// <summary>
	/// Number of this item held; UseItem and UseInBatle each take one away.
	/// </summary>
	protected int count;
	/// <summary>
	/// Usage flags set by the subclass constructors; they stay false where a constructor does not
	/// set them.
	/// </summary>
	protected bool inBatle;
	protected bool inStorage;
	
	/// <summary>
	/// Returns null for any unmatched category or type. For example, category 1 with type 122 gives
	/// a PotionHealth, category 1 with type 130 gives null, and category 2 accepts any type. Fields
	/// set here override whatever the constructor set.
	/// </summary>
	public static Item NewItem(Game aGame, int aCategoryID, string aName, int aTypeID, int aPower, string aComment, int aPriceGold = 0, int aPriceRuby = 0, int aCount = 0) {
		Item item = null;

		switch (aCategoryID) {
			case 1: 
				switch (aTypeID) {
					case 111: case 112: case 113: item = new PotionMana(aPower, aTypeID); break;
					case 121: case 122: case 123: item = new PotionHealth(aPower, aTypeID); break;
				}
				break;
			case 2:
				item = new Mercenary(aPower, aTypeID);
				break;
			case 90:
				item = new MoneyItem(aPower, aTypeID);
				break;
		}

		if (item != null) {
            item.game = aGame;
		    item.typeID = aTypeID;
		    item.categoryID = aCategoryID;
			item.name = aName;
			item.comment = aComment;
			item.priceGold = aPriceGold;
			item.priceRuby = aPriceRuby;
            item.count = aCount;
            return item;
		} else {
		    return null;
		}
	}
	
	public int GetTypeID() {
	    return this.typeID;
	}
	
	/// <summary>
	/// RefreshInfo runs only when GameLoader.BuyItem reports success.
	/// </summary>
	public virtual void BuyItem() {
	    this.game.BeginWait("buyItem", () => {
            try {
		      if (GameLoader.BuyItem(this.game, this.typeID)) {
			      this.game.RefreshInfo();
			  }
		    }
		    finally {
		        this.game.EndWait("buyItem");
		    }
		});
	}
	
	/// <summary>
	/// The result's State marks success, and an ID above zero names a prize item with its Count.
	/// The effect is applied before count drops, and the view is refreshed after it.
	/// </summary>
	public virtual void UseItem() {
	    this.game.BeginWait("useItem", () => {
    	    try {
    		    // Returning here still runs the finally block, so the wait is always ended.
    		    if (this.count <= 0) {
	    		    return;
		        }
		        var usingItem = GameLoader.UseItem(this.game, this.typeID);
		        if (usingItem.State) {
			        execute();
	    		    if (usingItem.ID > 0) {
	    		        this.game.ShowMessageItem(this.game.GetText("YOUR_PRIZE"), this.game.CreateItemByTypeID(usingItem.ID, usingItem.Count));
    	            }
		            this.game.RefreshInfo();
		            this.count--;
		            refreshView();
    		    } else {
    		      // A failed use leaves count and the view unchanged.
    		      this.game.ShowMessageOK("useItem false");
		        }
            }
		    finally {
		        this.game.EndWait("useItem");
		    }
	    });
	}

	/// <summary>
	/// Does nothing when no battle is current; otherwise it applies the battle effect, reports the
	/// item to the battle and spends one.
	/// </summary>
	public void UseInBatle() {
		var batle = game.GetCurrentBatle();
		if (batle != null) {
			executeInBatle(batle);
			batle.UseItem(this);
			count--;
			refreshView();
		}
	}

	public bool CanUseInStorage() {
		return inStorage;
	}

	public bool CanUseInBatle() {
		return inBatle;
	}

	public void SetContainer(GameObject container) {
		this.container = container;
	}
	/// <summary>
	/// Requires SetContainer to have been called. Each of the three UI components present on the
	/// container is updated.
	/// </summary>
	private void refreshView() {
		if (container.GetComponent<StorageItem>() != null) {
	         container.GetComponent<StorageItem>().setProp(name, this, count, comment);
		}
		
		if (container.GetComponent<ShopItem>() != null) {
	         // Shows the larger price and flags ruby pricing when the ruby price is higher; for
	         // example, gold 0 and ruby 5 show 5 with true.
	         container.GetComponent<ShopItem>().setProp(name, this, comment, Math.Max(priceGold, priceRuby), priceRuby > priceGold);
		}
		
		if (container.GetComponent<InventoryItem>() != null) {
	         container.GetComponent<InventoryItem>().setProp(this, count, comment);
		}
	}

	/// <summary>
	/// No-op by default; of the subclasses here, only PotionMana overrides it.
	/// </summary>
	protected virtual void execute() {
		
	} 

	protected virtual void executeInBatle(Play batle) {
		
	}

	public int GetPower() {
		return this.power;
	}

	public string GetDetails() {
		return this.comment;
	}

	public int GetPriceGold() {
		return this.priceGold;
	}

	public int GetPriceRuby() {
		return this.priceRuby;
	}

	public int GetCount() {
		return this.count;
	}

	public Sprite GetImage() {
		return this.image;
	}

    public int GetCategory() {
        return this.categoryID;
    }
    
	public string GetName() {
		return name;
	}

}

/// <summary>
/// Usable only in battle. Types 211, 212, 221 and 222 pick an icon, and any other type leaves image
/// null.
/// </summary>
public class Mercenary : Item 
{
	public Mercenary(int aPower, int aTypeID) {
		this.inBatle = true;
		this.inStorage = false;
		this.typeID = aTypeID;
		this.power = aPower;
		switch (this.typeID) {
			case 211: this.image = GameLoader.LoadSprite("ico/items/light_warior"); break;
			case 212: this.image = GameLoader.LoadSprite("ico/items/hevy_warior"); break;
			case 221: this.image = GameLoader.LoadSprite("ico/items/light_mage"); break;
			case 222: this.image = GameLoader.LoadSprite("ico/items/hevy_mage"); break;
		}
	}
	
	public override void BuyItem() {
		base.BuyItem();
	}
	

	protected override void executeInBatle(Play batle) {
		// Each use adds one mercenary of strength power to the battle.
		batle.AddMercenary(power);
	}
}

/// <summary>
/// Sets neither usage flag, so both CanUse checks return false.
/// </summary>
public class MoneyItem : Item 
{
	public MoneyItem(int aPower, int aTypeID) {
		this.typeID = aTypeID;
		this.power = aPower;
		switch (this.typeID) {
			case 1: this.image = GameLoader.LoadSprite("ico/items/ico_gold_64"); break;
			case 2: this.image = GameLoader.LoadSprite("ico/items/ico_ruby_64"); break;
		}
	}
}

public class Potion : Item 
{
	public Potion(int aPower) {
		this.power = aPower;
	}

	public override void BuyItem() {
		base.BuyItem();
	}
}

/// <summary>
/// Usable only in battle, where power is added as health.
/// </summary>
public class PotionHealth : Potion {
	public PotionHealth(int aPower, int aTypeID) : base(aPower) {
		this.inBatle = true;
		this.inStorage = false;
		this.typeID = aTypeID;
		switch (this.typeID) {
			case 121: this.image = GameLoader.LoadSprite("ico/items/potion_red_small"); break;
			case 122: this.image = GameLoader.LoadSprite("ico/items/potion_red_medium"); break;
			case 123: this.image = GameLoader.LoadSprite("ico/items/potion_red_big"); break;
		}
	}

	protected override void executeInBatle(Play batle) {
		batle.AddHP(power);
	}
}

/// <summary>
/// Usable both from storage and in battle. Outside battle, power goes to the player's mana, which
/// Player.AddMana caps at MaxMana.
/// </summary>
public class PotionMana : Potion {

	public PotionMana(int aPower, int aTypeID) : base(aPower) {
		this.inBatle = true;
		this.inStorage = true;
		this.typeID = aTypeID;
		switch (this.typeID) {
			case 111: this.image = GameLoader.LoadSprite("ico/items/potion_blue_small"); break;
			case 112: this.image = GameLoader.LoadSprite("ico/items/potion_blue_medium"); break;
			case 113: this.image = GameLoader.LoadSprite("ico/items/potion_blue_big"); break;
		}
	}

	protected override void execute() {
		game.Player.AddMana(power);
	}

	protected override void executeInBatle(Play batle) {
		batle.AddMana(power);
	}
}
