/*
 * Tracks up to two active alternate timelines as shared static state, and maps each integer
 * timeline id to its display name, description, town tint and Time Mana multiplier. The static
 * slots come in pairs. HasTimeline and TimelineComboDescription test the ids in
 * currentTimelineA/B, while TMModifiers multiplies the values read from the instances in
 * timelineA/B. An instance carries only its id; the constructor that takes an existing timeline
 * rolls a random regular id that differs from it. The Prismatic and Omni-line descriptions embed a
 * return dimension that is worked out from stats or held items each time they are called.
 */
using System;
using System.Linq;
using UnityEngine;

public class AlternateTimeline
{
    /// <summary>
    /// The two active timeline objects. TMModifiers and the fallback text of
    /// TimelineComboDescription read these, and either may be null when its slot is empty.
    /// </summary>
    public static AlternateTimeline timelineA;
    public static AlternateTimeline timelineB;
    /// <summary>
    /// Ids of the active timelines, with -1 meaning the slot is empty. HasTimeline compares against
    /// these ids and never against timelineA/B's timelineID, so both pairs have to be kept in step
    /// for the checks and the multipliers to agree.
    /// </summary>
    public static int currentTimelineA = -1;
    public static int currentTimelineB = -1;

    /// <summary>
    /// Upper bound for the random roll in the constructor below. Only ids 1 through 20 can be drawn
    /// there, so Prismatic (21) and the 1000 and 2000 range ids are never produced by that roll.
    /// </summary>
    public static int numTimelines = 20;

    /// <summary>
    /// Regular timelines use 1 through 21, seasonal ones start at 1000, and the Omni-line and
    /// Draconic ones start at 2000. Every lookup below switches on these values and falls back to a
    /// default for anything else.
    /// </summary>
    public const int TIMELINE_GIANTS = 1;
    public const int TIMELINE_ANIMAL_KINGDOM = 2;
    public const int TIMELINE_ZOMBIES = 3;
    public const int TIMELINE_SLOTHS = 4;
    public const int TIMELINE_POISON = 5;
    public const int TIMELINE_CHICKEN = 6;
    public const int TIMELINE_HEROES_DESTINY = 7;
    public const int TIMELINE_KUNG_FU = 8;
    public const int TIMELINE_MAGI = 9;
    public const int TIMELINE_GOLDEN = 10;
    public const int TIMELINE_TRAINING = 11;
    public const int TIMELINE_ONLY_ONE = 12;
    public const int TIMELINE_FASTER_STRONGER = 13;
    public const int TIMELINE_DIAMOND = 14;
    public const int TIMELINE_BUTTERFLY = 15;
    public const int TIMELINE_FULL_MOON = 16;
    public const int TIMELINE_STAGNATION = 17;
    public const int TIMELINE_RETRIBUTION = 18;
    public const int TIMELINE_BEE = 19;
    public const int TIMELINE_VOID_MANA = 20;
    public const int TIMELINE_PRISMATIC = 21;
    public const int TIMELINE_HALLOWEEN = 1000;
    public const int TIMELINE_WINTER = 1001;
    public const int TIMELINE_EASTER = 1002;
    public const int TIMELINE_OMNI = 2000;
    public const int TIMELINE_DRAGONS = 2001;

    public static int nextTimelineA = -1;
    public static int nextTimelineB = -1;

    public static int nextTimelineA2 = -1;
    public static int nextTimelineB2 = -1;

    public static int nextTimelineA3 = -1;
    public static int nextTimelineB3 = -1;

    /// <summary>
    /// Stays -1 until a constructor sets it. An id that matches no constant gets the default branch
    /// of every lookup: the name "Unknown", a clear tint and a 1x Time Mana multiplier.
    /// </summary>
    public int timelineID = -1;

    public AlternateTimeline(int id)
    {
        timelineID = id;
    }

    /// <summary>
    /// Rolls a new id that differs from existingTimeline's, so the same timeline does not come up
    /// twice in a row. A null existingTimeline leaves prevTimeline at -1, which no roll can match,
    /// so the first draw is kept.
    /// </summary>
    public AlternateTimeline(AlternateTimeline existingTimeline)
    {
        int prevTimeline = -1;
        if (existingTimeline != null) prevTimeline = existingTimeline.timelineID;

        do
        {
            // Adding 1 shifts the draw from 0-based to 1 through numTimelines when Next behaves
            // like System.Random's. On a match with the previous id the loop draws again: a
            // previous id of 5 and a draw of 5 simply repeats the draw.
            timelineID = PrimaryData.Rand.Next(numTimelines) + 1;
        } while (timelineID == prevTimeline);
    }

    /// <summary>
    /// True when either active slot holds id. Training is answered first, so it is the one timeline
    /// that the endless-dungeon battle rule below never hides.
    /// </summary>
    public static bool HasTimeline(int id)
    {
        if (id == TIMELINE_TRAINING) return currentTimelineA == id || currentTimelineB == id; //If this is Training, we can skip the second part.
        // While in a battle in the Inter-Dimensional Dungeon every other timeline reads as inactive,
        // including the one being asked about.
        if (Level.level == Level.ENDLESSDUNGEON && PrimaryData.inBattle) return false; //Stagnation should still allow the flag to be active on the map.
        return (currentTimelineA == id || currentTimelineB == id);
    }

    /// <summary>
    /// Returns the RGBA tint laid over the town for this instance's timeline. Timelines without
    /// their own case, such as Giants or Sloths, get Color.clear, which has zero alpha.
    /// </summary>
    public Color TownOverlayColor()
    {
        switch (timelineID)
        {
            case TIMELINE_ZOMBIES:
                return new Color(.2f, .3f, .5f, .4f);
            case TIMELINE_POISON:
                return new Color(.25f, .75f, 25f, .4f);
            case TIMELINE_KUNG_FU:
                return new Color(.2f, .2f, .2f, .3f);
            case TIMELINE_GOLDEN:
                return new Color(1f, .8f, 0f, .3f);
            case TIMELINE_HALLOWEEN:
                return new Color(.25f, .25f, .8f, .5f);
            case TIMELINE_WINTER:
                return new Color(.8f, .8f, 1f, .5f);
            case TIMELINE_EASTER:
                return new Color(1f, 1f, .5f, .4f);
            case TIMELINE_DIAMOND:
                return new Color(.7f, .7f, 1f, .4f);
            case TIMELINE_BUTTERFLY:
                return new Color(1f, .5f, .5f, .4f);
            // Prismatic reuses Butterfly's tint exactly.
            case TIMELINE_PRISMATIC:
                return new Color(1f, .5f, .5f, .4f);
            case TIMELINE_FULL_MOON:
                return new Color(.1f, .1f, .5f, .66f);
            case TIMELINE_RETRIBUTION:
                return new Color(1f, .1f, .1f, .55f);
            case TIMELINE_OMNI:
                return new Color(0f, .5f, .5f, .4f);
            case TIMELINE_BEE:
                return new Color(.9f, .9f, 0f, .4f);
            case TIMELINE_VOID_MANA:
                return new Color(.9f, 0f, .9f, .4f);
            default:
                return Color.clear;
        }
    }

    /// <summary>
    /// Dimension that the Prismatic timeline returns the Time Wizard to: three more than the number
    /// of times it has been beaten, so two wins give 5. TimelineDescription shows this value.
    /// </summary>
    public static int NextPrismaticTimeline()
    {
        return Stats.TimesTimelineBeaten(TIMELINE_PRISMATIC) + 3;
    }

    /// <summary>
    /// Dimension that the Omni-line returns to: 10 plus the count of "Omnistone Omega" items and
    /// tier-6 items, so 2 of them gives 12.
    /// </summary>
    public static int NextOmniline()
    {
        int numOtherOmnistones = Item.ItemCount("Omnistone Omega") + Item.TierCount(6);
        return 10 + numOtherOmnistones;
    }

    /// <summary>
    /// Returns true as soon as any unlocked hero class is of the dragon type. An empty unlocked
    /// list gives false.
    /// </summary>
    public static bool ReadyForDragons()
    {
        foreach (int heroClass in PrimaryData.unlockedHeroClasses)
        {
            if (HeroData.ClassType(heroClass) == HeroData.DRAGON) return true;
        }
        return false;
    }

    /// <summary>
    /// Short display name for an id, which also serves as an instance's short description. Ids
    /// without a case, including -1, give "Unknown".
    /// </summary>
    public static string TimelineName(int num)
    {
        switch (num)
        {
            case TIMELINE_ANIMAL_KINGDOM: return "Animal Kingdom";
            case TIMELINE_GIANTS: return "Land of Giants";
            case TIMELINE_ZOMBIES: return "Zombie Land";
            case TIMELINE_SLOTHS: return "Sloths";
            case TIMELINE_POISON: return "Poisonous Air";
            case TIMELINE_CHICKEN: return "Bock Bock";
            case TIMELINE_HEROES_DESTINY: return "Heroes of Destiny";
            case TIMELINE_KUNG_FU: return "Kung Fu";
            case TIMELINE_MAGI: return "Magi";
            case TIMELINE_GOLDEN: return "Golden";
            case TIMELINE_TRAINING: return "Harder, Better";
            case TIMELINE_FASTER_STRONGER: return "Faster, Stronger";
            case TIMELINE_ONLY_ONE: return "Only One";
            case TIMELINE_DIAMOND: return "Diamond";
            case TIMELINE_BUTTERFLY: return "Butterfly Effect";
            case TIMELINE_FULL_MOON: return "Full Moon";
            case TIMELINE_STAGNATION: return "Stagnation";
            case TIMELINE_RETRIBUTION: return "Retribution";
            case TIMELINE_VOID_MANA: return "Void Mana";
            case TIMELINE_PRISMATIC: return "Prismatic";
            case TIMELINE_DRAGONS: return "Draconic";
            case TIMELINE_HALLOWEEN: return "Pumpkin Power";
            case TIMELINE_WINTER: return "Winter Wonderland";
            case TIMELINE_EASTER: return "Egg Fest";
            case TIMELINE_BEE: return "Bee Swarm";
            case TIMELINE_OMNI: return "Omni-line";
            default: return "Unknown";
        }
    }

    /// <summary>
    /// Full description for an id. The Prismatic and Omni-line texts call NextPrismaticTimeline and
    /// NextOmniline on every call, so their dimension numbers follow current stats and held items
    /// rather than a stored value. Any other id gets the generic fallback text.
    /// </summary>
    public static string TimelineDescription(int id)
    {
        switch (id)
        {
            case TIMELINE_ANIMAL_KINGDOM: return "Animal Kingdom: Only Beasts are playable.";
            case TIMELINE_GIANTS: return "Land of Giants: Enemies are larger and stronger.";
            case TIMELINE_ZOMBIES: return "Zombie Land: All Heroes are Undead.";
            case TIMELINE_SLOTHS: return "Sloths: All Heroes have reduced Agility.";
            case TIMELINE_POISON: return "Poisonous Air: All Heroes are poisoned.  Poison cannot be cured.";
            case TIMELINE_CHICKEN: return "Bock Bock: All Heroes are chickens.";
            case TIMELINE_HEROES_DESTINY: return "Heroes of Destiny: A random selection of 4 Heroes are present and permanent from the start.";
            case TIMELINE_KUNG_FU: return "Kung Fu: Heroes may not use weapons.";
            case TIMELINE_MAGI: return "Magi: Heroes have very low Strength, high Spirit.";
            case TIMELINE_GOLDEN: return "Golden: Very little Time Mana is rewarded.  Enemies carry 2x their usual gold.";
            case TIMELINE_HALLOWEEN: return "Pumpkin Power: Seasonal Halloween timeline.  Stronger alternate enemies appear, rewarding Pumpkin currency to be used in a special shop.";
            case TIMELINE_EASTER: return "Egg Fest: Seasonal Easter timeline.  Highly resistant enemies appear, rewarding rare eggs and currency to be used in a special shop.";
            case TIMELINE_TRAINING: return "Harder, Better: Heroes are Level 1.  NO experience is rewarded during battle.  Training Points are accumulated very quickly.";
            case TIMELINE_FASTER_STRONGER: return "Faster, Stronger: Passive skills have no effect.  The Training Grounds are not available.  Characters earn 2X XP.";
            case TIMELINE_ONLY_ONE: return "There Can Be Only One: Only one Hero may be used at a time.";
            case TIMELINE_WINTER: return "Winter Wonderland: Seasonal Holiday timeline.  Stronger alternate enemies appear, rewarding Presents as currency to be used in a special shop.";
            case TIMELINE_DIAMOND: return "Diamond:  All area Bosses contain gems.  No TM or GP rewarded!";
            case TIMELINE_BUTTERFLY: return "Butterfly Effect:  All Heroes are butterflies.  Party Death increases future difficulty.";
            case TIMELINE_FULL_MOON: return "Full Moon:  Shops are closed.  Undead enemies and undead or wolven Heroes are stronger.";
            case TIMELINE_STAGNATION: return "Stagnation:  Speed Boosting no longer functions.  Combat runs at 50% speed.";
            case TIMELINE_RETRIBUTION: return "Retribution:  All enemies deal Thorn damage.";
            case TIMELINE_BEE: return "Bee Swarm:  Bees inflict various status effects.";
            case TIMELINE_VOID_MANA: return "Mana Void:  No Time Mana is awarded.";
            case TIMELINE_PRISMATIC: return "Prismatic:  Enemies are randomly distributed.  Returns Time Wizard to Dimension " + NextPrismaticTimeline() + ".";
            case TIMELINE_DRAGONS: return "Draconic:  Only dragons are playable.  Most areas contain lava.";
            case TIMELINE_OMNI: return "Omni-line:  All enemies are drastically stronger.  Returns Time Wizard to Dimension " + NextOmniline() + ".";
            default: return "Timeline Description";
        }
    }

    public string TimelineDescription()
    {
        return TimelineDescription(timelineID);
    }

    /// <summary>
    /// Returns the bare name only; TimelineComboDescription joins these names when no pairing title
    /// applies.
    /// </summary>
    public string TimelineShortDescription()
    {
        return TimelineName(timelineID);
    }

    /// <summary>
    /// Label for the active pair. Three named pairings are tested in order and the first one found
    /// wins; otherwise the names of the filled slots are joined, so Land of Giants in A and Zombie
    /// Land in B give "Land of Giants, Zombie Land". HasTimeline can read false during
    /// endless-dungeon battles, so there a pairing may fall through to the joined names.
    /// </summary>
    public static string TimelineComboDescription()
    {
        if (HasTimeline(TIMELINE_HEROES_DESTINY) && HasTimeline(TIMELINE_ONLY_ONE))
        { 
            return "Only One Hero of Destiny";
        }
        if (HasTimeline(TIMELINE_TRAINING) && HasTimeline(TIMELINE_FASTER_STRONGER))
        {
            return "Harder, Better, Faster, Stronger!";
        }
        if (HasTimeline(TIMELINE_BEE) && HasTimeline(TIMELINE_BUTTERFLY))
        {
            return "Float Like a Butterfly, Sting Like a Bee";
        }
        string temp = string.Empty;
        // A slot counts only when both its object and a positive current id are set. Empty slots
        // add nothing, so with no active timelines the result is an empty string.
        if (timelineA != null && currentTimelineA > 0) temp += timelineA.TimelineShortDescription();
        if (timelineB != null && currentTimelineB > 0) temp += ", " + timelineB.TimelineShortDescription();
        return temp;
    }

    /// <summary>
    /// Combined Time Mana multiplier of both slots: A's value times B's, with a null slot counting
    /// as 1. For example, Poisonous Air (3.5) with Golden (0.25) gives 0.875, and either Diamond or
    /// Void Mana makes the whole product 0.
    /// </summary>
    public static float TMModifiers()
    {
        float returnVal = 1f;
        if (timelineA != null) returnVal = timelineA.TMModifier();
        if (timelineB != null) returnVal *= timelineB.TMModifier();
        return returnVal;
    }

    /// <summary>
    /// Adds 1% per time beaten, so 25 wins give 1.25 and zero wins give exactly 1.
    /// </summary>
    public static float BonusTMMultiplier(int timesBeaten)
    {
        return 1f + (.01f * timesBeaten);
    }

    /// <summary>
    /// Time Mana multiplier for a single id. Ids without a case, such as -1, give the neutral value
    /// 1.
    /// </summary>
    public static float TMModifier(int id)
    {
        switch (id)
        {
            case TIMELINE_ANIMAL_KINGDOM:
                return 1.25f;
            case TIMELINE_GIANTS:
                return 1.4f;
            case TIMELINE_ZOMBIES:
                return 1.1f;
            case TIMELINE_SLOTHS:
                return 1.4f;
            case TIMELINE_POISON:
                return 3.5f;
            case TIMELINE_CHICKEN:
                return 1f;
            case TIMELINE_HEROES_DESTINY:
                return 2f;
            case TIMELINE_KUNG_FU:
                return 3.5f;
            case TIMELINE_MAGI:
                return 3.5f;
            case TIMELINE_GOLDEN:
                return .25f;
            case TIMELINE_TRAINING:
                return 5f;
            case TIMELINE_FASTER_STRONGER:
                return 1.5f;
            case TIMELINE_ONLY_ONE:
                return 3.5f;
            case TIMELINE_HALLOWEEN:
                return 2f;
            case TIMELINE_WINTER:
                return 2f;
            case TIMELINE_EASTER:
                return 2f;
            case TIMELINE_DIAMOND:
                return 0f;
            case TIMELINE_BUTTERFLY:
                return 4.5f;
            case TIMELINE_FULL_MOON:
                return 2.5f;
            case TIMELINE_STAGNATION:
                return 6f;
            case TIMELINE_RETRIBUTION:
                return 3.5f;
            case TIMELINE_OMNI:
                return 5f;
            case TIMELINE_BEE:
                return 4f;
            case TIMELINE_VOID_MANA:
                return 0f;
            case TIMELINE_PRISMATIC:
                return 2f;
            case TIMELINE_DRAGONS:
                return 4f;
            default:
                return 1f;
        }
    }

    public float TMModifier()
    {
        return TMModifier(timelineID);
    }
}
