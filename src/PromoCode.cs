/*
 * Redeems typed promo codes for one-time rewards. TryCode lowercases the input and rejects it if
 * HasUsedCode finds it in the shared RedeemedCodes list or if CodeHasExpired reports it. Otherwise
 * it matches the input against fixed code strings. A matching branch first appends the code to
 * RedeemedCodes, then grants items or currency, shows a message and saves. An unmatched code only
 * gets a temporary "not valid" label. RedeemedCodes is the only state, and because it is static
 * every caller shares it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PromoCode {

	/// <summary>
	/// Holds codes already redeemed. TryCode adds codes only after lowercasing them, and
	/// HasUsedCode scans the list entry by entry, so a lookup takes longer as the list grows.
	/// </summary>
	public static List<string> RedeemedCodes = new List<string>();

	public PromoCode() {}

	/// <summary>
	/// Returns true at the first entry equal to code under ordinal, case-sensitive equality, and
	/// returns false for an empty list or no match. Callers must pass the lowercased form to match
	/// what TryCode stores: "twilight" is found, but "Twilight" is not. The enumerator is disposed
	/// in the finally block on both return paths.
	/// </summary>
	public static bool HasUsedCode(string code) {
		List<string>.Enumerator enumerator = RedeemedCodes.GetEnumerator();
		try {
			while (enumerator.MoveNext()) {
				if (enumerator.Current != code) {
					continue;
				}

				Boolean returnFunction = true;
				return returnFunction;
			}
			Boolean returnFunction1 = false;
			return returnFunction1;
		}
		finally {
			enumerator.Dispose();
		}
	}

	/// <summary>
	/// Returns true when IdleTime.SetTime reports failure, so no code can be redeemed without a
	/// successful time check. The user sees the connection message, and TryCode then stops on its
	/// expired branch. Otherwise this returns true only for the exact strings listed below and
	/// false for null or any other string. The comparison is case-sensitive, so the input must
	/// already be lowercased.
	/// </summary>
	public static bool CodeHasExpired(string code) {
		if (!IdleTime.SetTime()) {
			TextScript.ShowTempLabel("Unable to check system time.  Make sure you have connection, then try again!", 3f);
			Boolean returnFunction = true;
			return returnFunction;
		}
		string str = code;
		if (str == null) {
			Boolean returnFunction1 = false;
			return returnFunction1;
		} else if (str == "the wheel returns") {
			Boolean returnFunction4 = true;
			return returnFunction4;
		} else if (str == "hey, this is easy!") {
			Boolean returnFunction5 = true;
			return returnFunction5;
		} else if (str == "hey, this is even easier!") {
			Boolean returnFunction6 = true;
			return returnFunction6;
		} else if (str == "all that glitters") {
			Boolean returnFunction7 = true;
			return returnFunction7;
		} else if (str == "wise man say") {
			Boolean returnFunction8 = true;
			return returnFunction8;
		} else if (str == "roses are red") {
			Boolean returnFunction9 = true;
			return returnFunction9;
		} else if (str == "violets are blue") {
			Boolean returnFunction10 = true;
			return returnFunction10;
		} else if (str == "they all float down here") {
			Boolean returnFunction12 = true;
			return returnFunction12;
		}
		// Codes not listed above, such as "twilight", reach this point and are treated as not
		// expired.
		Boolean returnFunction13 = false;
		return returnFunction13;
	}

	/// <summary>
	/// Entry point for a typed code. code must be non-null because ToLower is called on it first.
	/// Lowercasing makes matching case-insensitive, so "TWILIGHT" becomes "twilight". The used
	/// check runs before the expiry check, so a code that is both redeemed and expired reports as
	/// redeemed.
	/// </summary>
	public static void TryCode(string code) {
		code = code.ToLower();
		if (HasUsedCode(code)) {
			TextScript.ShowTempLabel("That code has been redeemed, already!", 2f);
			return;
		} else if (CodeHasExpired(code)) {
			TextScript.ShowTempLabel("That code has expired!", 2f);
			return;
		}

		if (code == "the wheel returns") {
			// Each branch records the code before granting anything, so a second TryCode with the
			// same text hits HasUsedCode and grants nothing. Saving comes last so the save
			// includes the granted rewards.
			PromoCode.RedeemedCodes.Add(code);
			InventoryScript.AddItem(new Item("Class Tablet", string.Empty, string.Empty, Color.white, 601, 1, 1.0)  {
				tier = 2
			}, true);
			TextScript.ShowText("Code Redeemed!", "Thank you for returning, Time Wizard!  Please take this tablet to help your new soldiers along.");
			(new SaveData()).Save();
			return;
		} else if (code == "hey, this is easy!") {
			PromoCode.RedeemedCodes.Add(code);
			InventoryScript.AddItem(new Item("Excalibur", "Adaptable", "Efficiency", Color.white, 1, 0, 1.50), true);
			TextScript.ShowText("Code Redeemed!", "Using this thing is a piece of cake.  Anyone could do it!");
			(new SaveData()).Save();
			return;
		} else if (code == "hey, this is even easier!") {
			PromoCode.RedeemedCodes.Add(code);
			InventoryScript.AddItem(new Item("Excalibur", "Adaptable", "Efficiency", Color.white, 1, 0, 1.75) {
				Imbued = true
			}, true);
			TextScript.ShowText("Code Redeemed!", "Using this thing is a really big piece of cake.  Anyone could do it!");
			(new SaveData()).Save();
			return;
		} else if (code == "all that glitters") {
			PromoCode.RedeemedCodes.Add(code);
			// AddItem is called five times, each time with a new Item instance, rather than once
			// with a quantity.
			for (int i = 0; i < 5; i++) {
				InventoryScript.AddItem(new Item("Gold Potion", string.Empty, string.Empty, Color.white, 600, 0, 1.0), true);
			}
			TextScript.ShowText("Code Redeemed!", "Must be gold!");
			(new SaveData()).Save();
			return;
		} else if (code == "wise man say") {
			PromoCode.RedeemedCodes.Add(code);
			for (int i = 0; i < 5; i++) {
				InventoryScript.AddItem(new Item("Experience Potion", string.Empty, string.Empty, Color.white, 600, 0, 1.0), true);
			}
			TextScript.ShowText("Code Redeemed!", "Work smarter, not harder!");
			(new SaveData()).Save();
			return;
		} else if (code == "roses are red") {
			PromoCode.RedeemedCodes.Add(code);
			for (int i = 0; i < 4; i++) {
				InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 6, 1.0), true);
			}
			TextScript.ShowText("Code Redeemed!", "Ooh, shiny!");
			(new SaveData()).Save();
			return;
		} else if (code == "violets are blue") {
			PromoCode.RedeemedCodes.Add(code);
			for (int i = 0; i < 4; i++) {
				InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 1, 1.0), true);
			}
			TextScript.ShowText("Code Redeemed!", "Ooh, shiny!");
			(new SaveData()).Save();
			return;
		} else if (code == "a color wheel") {
			PromoCode.RedeemedCodes.Add(code);
			// Eight separate AddItem calls, matching the "(8 Gemstones awarded.)" text. The calls
			// differ only in the sixth constructor argument.
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 1, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 6, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 2, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 3, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 5, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 4, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 7, 2.0), true);
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 8, 2.0), true);
			TextScript.ShowText("Code Redeemed!", "So many pretty colors!  (8 Gemstones awarded.)");
			(new SaveData()).Save();
			return;
		} else if (code == "i have the power!") {
			PromoCode.RedeemedCodes.Add(code);
			InventoryScript.AddItem(new Item("Excalibur", string.Empty, string.Empty, Color.white, 1, 0, 2.0), true);
			TextScript.ShowText("Code Redeemed!", "Nothing beats a blade of high quality!");
			(new SaveData()).Save();
			return;
		} else if (code == "they all float down here") {
			PromoCode.RedeemedCodes.Add(code);
			// seasonalCurrency may be unset. It is created at zero so AddNumber has an instance,
			// and in that case the total ends at exactly 500.
			if (PrimaryData.seasonalCurrency == null) {
				PrimaryData.seasonalCurrency = new IdleNumber(0);
			}
			PrimaryData.seasonalCurrency.AddNumber(500);
			TextScript.ShowText("Code Redeemed!", "Don't you want your balloon?!  (+500 Pumpkins Awarded!)");
			// Called after PrimaryData changes so the resource text is set from the new value.
			TownScript.SetResourceTextGlobal();
			(new SaveData()).Save();
			return;
		} else if (code == "twilight") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "1 Tier 3 Emerald Awarded!\n1 Accessory Awarded");
			InventoryScript.AddItem(new Item("Gem Stone", string.Empty, string.Empty, Color.white, 1001, 2, 3.0)  {
				isNew = true
			}, true);
			// The object initializer sets numSockets, isNew and Imbued after the constructor runs,
			// overriding whatever the constructor chose.
			InventoryScript.AddItem(new Item("Ring of Twilight", string.Empty, "Mastery", Color.white, 500, 0, 1.5)  {
				numSockets = 1, 
				isNew = true, 
				Imbued = true
			}, true);
			(new SaveData()).Save();
			return;
		} else if (code == "gobble, gobble!") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "3 Mega-Boost Jewels awarded.  Happy Holidays!");
			for (int i = 0; i < 3; i++) {
				InventoryScript.AddItem(new Item("Mega-Boost Jewel", string.Empty, string.Empty, Color.white, 600, 0, 2.0) {
					isNew = true
				}, true);
			}
			(new SaveData()).Save();
			return;
		} else if (code == "turkey day!") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "10 Turkey Legs awarded.  Happy Holidays!");
			for (int i = 0; i < 10; i++) {
				InventoryScript.AddItem(new Item("Turkey Leg", string.Empty, string.Empty, Color.white, 600, 0, 2.0) {
					isNew = true
				}, true);
			}
			(new SaveData()).Save();
			return;
		} else if (code == "tis the season") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "50 Gems awarded.  Happy Holidays!");
			PrimaryData._gems.AddNumber(50);
			TownScript.SetResourceTextGlobal();
			(new SaveData()).Save();
			return;
		} else if (code == "ho, ho, ho!") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "10 Turkey Legs awarded.  Happy Holidays!");
			for (int i = 0; i < 10; i++) {
				InventoryScript.AddItem(new Item("Turkey Leg", string.Empty, string.Empty, Color.white, 600, 0, 2.0) {
					isNew = true
				}, true);
			}
			(new SaveData()).Save();
			return;
		} else if (code == "season's greetings") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "3 Mega-Boost Jewels awarded.  Happy Holidays!");
			for (int i = 0; i < 3; i++) {
				InventoryScript.AddItem(new Item("Mega-Boost Jewel", string.Empty, string.Empty, Color.white, 600, 0, 2.0) {
					isNew = true
				}, true);
			}
			(new SaveData()).Save();
			return;
		} else if (code == "gimme presents!") {
			PromoCode.RedeemedCodes.Add(code);
			if (PrimaryData.seasonalCurrency == null) {
				PrimaryData.seasonalCurrency = new IdleNumber(0);
			}
			PrimaryData.seasonalCurrency.AddNumber(500);
			TextScript.ShowText("Code Redeemed!", "+500 Presents Awarded!");
			TownScript.SetResourceTextGlobal();
			(new SaveData()).Save();
			return;
		} else if (code == "who laid an egg?") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "1 Monster Egg rewarded.  Don't drop it!");
			// The egg's second constructor argument carries the data string of a pet that
			// Pet.RandomPet builds from "Slime" and 20.0. A new pet is generated each time the
			// code is redeemed.
			InventoryScript.AddItem(new Item("Monster Egg", (Pet.RandomPet("Slime", 20.0)).GetDataString(), string.Empty, Color.white, 1002, 0, 2.0)  {
				isNew = true
			}, true);
			(new SaveData()).Save();
			return;
		} else if (code == "who laid another egg?") {
			PromoCode.RedeemedCodes.Add(code);
			TextScript.ShowText("Code Redeemed!", "1 Monster Egg rewarded.  Don't drop it!");
			InventoryScript.AddItem(new Item("Monster Egg", (Pet.RandomPet("Cave Bat", 20.0)).GetDataString(), string.Empty, Color.white, 1002, 0, 2.0)  {
				isNew = true
			}, true);
			(new SaveData()).Save();
			return;
		}

		// Reached only when no branch matched. Nothing is recorded, so the same text can be tried
		// again.
		TextScript.ShowTempLabel("That code is not valid!", 2f);
	}
}
