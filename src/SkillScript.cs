/*
 * Keeps one static table of skill entries and answers every question about a skill by looking its
 * name up there, so the name in skillname is the only link between a hero's skill and its rules.
 * Lookups by name take the first entry that matches, which makes the first entry of a repeated
 * name decide its base class, while the later copies only let ClassSkill find that passive for
 * other classes. An instance pairs a name with its HeroData and, once the battle scene has one, a
 * HeroScript set through setHeroObject. Process is the one battle path: it finds the entry, starts
 * the cooldown, applies the effect by kind and then hands the turn on.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// A hero's skill, by name. Each base class has an active skill (used in battle, then cooling down
/// for some turns) and a passive one (read through HeroData.HasPassive). The "II"/"III" passives
/// only come as skill gems and belong to no base class.
/// </summary>
public class SkillScript
{
    /// <summary>
    /// The key into the table; a name with no entry makes Description return empty, isActiveSkill
    /// and CanTargetEnemy return false, and Process do nothing.
    /// </summary>
    public string skillname;
    /// <summary>
    /// Set to the entry's cooldown each time Process uses an active skill; passives and unknown
    /// names leave it as it is.
    /// </summary>
    public int turnsToCooldown = 0;

    /// <summary>
    /// The hero whose stats drive the skill: its total attack scales damage, its healing multiplier
    /// scales heals, and Sharpshot flags it.
    /// </summary>
    HeroData hero;
    /// <summary>
    /// Used in preference to hero.heroScript when set, so the skill acts through the battle object
    /// it was given.
    /// </summary>
    HeroScript heroObject;

    /// <summary>
    /// The kinds an entry can have; PASSIVE marks an entry that is never used through Process, and
    /// the others choose the branch in Process's switch.
    /// </summary>
    const int PASSIVE = 0, STRIKE = 1, SWEEP = 2, AILMENT = 3, HEAL = 4, SELF_BUFF = 5, PARTY_BUFF = 6, SPECIAL = 7;

    /// <summary>
    /// One table row; power is an attack multiplier for damage kinds and a share of max health for
    /// HEAL, and arg is read as an element, a status number or both, depending on kind.
    /// </summary>
    class Skill
    {
        public string name; public int baseClass; public int cooldown; public int kind; public double power; public int arg; public string description;
        /// <summary>
        /// Arguments go in the same order as the fields: name, base class, cooldown, kind, power,
        /// arg, description.
        /// </summary>
        public Skill(string n, int c, int cd, int k, double p, int a, string d) { name = n; baseClass = c; cooldown = cd; kind = k; power = p; arg = a; description = d; }
    }

    // Active: name, base class, cooldown in turns, kind, attack multiplier (or heal share), element or status number.
    static readonly Skill[] skills = {
        new Skill("Rally", 0, 4, PARTY_BUFF, 0, 3, "Rallies the party: every Hero gains Tenacity."),
        new Skill("Tactics", 0, 0, PASSIVE, 0, 0, "Every living Hero rolls a higher initiative."),
        new Skill("Power Strike", 1, 3, STRIKE, 2, 1, "A heavy blow for double damage."),
        new Skill("Courage", 1, 0, PASSIVE, 0, 0, "The party cannot be stunned."),
        new Skill("First Aid", 2, 3, HEAL, 0.3, 0, "Heals every Hero by 30% of their health."),
        new Skill("Quick Hands", 2, 0, PASSIVE, 0, 0, "Using an item may grant another action at once."),
        new Skill("Shadow Bolt", 3, 3, STRIKE, 2.5, 6, "A bolt of <Dark> magic for 250% damage."),
        new Skill("Shroud of Darkness", 3, 0, PASSIVE, 0, 0, "Darkness shields the party: every Hero dodges more often."),
        new Skill("Steal", 4, 4, SPECIAL, 1, 1, "Strikes an enemy and steals an item from it."),
        new Skill("Eyes on the Prize", 4, 0, PASSIVE, 0, 0, "+25% gold found."),
        new Skill("Charm", 5, 3, AILMENT, 0.5, 6, "A weak strike that may <Charm> the enemy into attacking its allies."),
        new Skill("Attraction", 5, 0, PASSIVE, 0, 0, "Enemies are drawn away: attacks at this Hero are redirected at random."),
        new Skill("Healing Light", 6, 4, HEAL, 0.45, 0, "Heals every Hero by 45% of their health."),
        new Skill("Spiritual Resonance", 6, 0, PASSIVE, 0, 0, "Raises the Spirit of the other Heroes."),
        new Skill("Flame Dance", 7, 4, SWEEP, 1.2, 2, "<Fire> damage to every enemy."),
        new Skill("Fiery Breath", 7, 0, PASSIVE, 0, 0, "Normal attacks also burn for 25% <Fire> damage."),
        new Skill("Protect", 8, 3, SPECIAL, 0, 13, "Guards, and takes the next attack aimed at another Hero."),
        new Skill("Willpower", 8, 0, PASSIVE, 0, 0, "Half of all ailments are shrugged off."),
        new Skill("Iaijutsu", 9, 4, STRIKE, 3, 1, "A lightning draw for triple damage."),
        new Skill("Sword Expert", 9, 0, PASSIVE, 0, 0, "+33% weapon offense with swords."),
        new Skill("Thrust", 10, 3, SPECIAL, 1.5, 1, "A piercing thrust that ignores the enemy's immunities and resistances."),
        new Skill("Spear Expert", 10, 0, PASSIVE, 0, 0, "+33% weapon offense with spears."),
        new Skill("Juggle", 11, 3, SWEEP, 0.8, 0, "Random elemental damage to every enemy."),
        new Skill("Artful Dodger", 11, 0, PASSIVE, 0, 0, "Dodges are second-guessed."),
        new Skill("Entangle", 12, 3, AILMENT, 1, 7, "Vines strike and may leave the enemy <Immobile>."),
        new Skill("Friend of the Forest", 12, 0, PASSIVE, 0, 0, "Stronger in the Forest."),
        new Skill("Blood Strike", 13, 3, AILMENT, 1.5, 5, "A strike that makes the enemy <Bleed>."),
        new Skill("Axe Expert", 13, 0, PASSIVE, 0, 0, "+33% weapon offense with axes."),
        new Skill("Meditate", 14, 3, SELF_BUFF, 0, 17, "Gains Evasion."),
        new Skill("Chi", 14, 0, PASSIVE, 0, 0, "+50% attack with no weapon and no shield."),
        new Skill("Frenzy", 15, 4, SELF_BUFF, 0, (int)STATUS_EFFECTS.FRENZY, "Enters a Frenzy: each stack multiplies Strength."),
        new Skill("Intimidating", 15, 0, PASSIVE, 0, 0, "Enemies may be stunned at the start of battle."),
        new Skill("Treasure Frenzy", 16, 4, SELF_BUFF, 0, (int)STATUS_EFFECTS.TREASURE_FRENZY, "A Treasure Frenzy raises every stat by half."),
        new Skill("Lucky Looter", 16, 0, PASSIVE, 0, 0, "Better loot drops."),
        new Skill("Tornado", 17, 4, SWEEP, 1.2, 4, "<Lightning> winds strike every enemy."),
        new Skill("Wind Shield", 17, 0, PASSIVE, 0, 0, "Winds help every Hero dodge."),
        new Skill("Barrier", 18, 5, PARTY_BUFF, 0, (int)STATUS_EFFECTS.BARRIER, "Every Hero gains a Barrier."),
        new Skill("Dimensional Manipulation", 18, 0, PASSIVE, 0, 0, "Skills cool down a turn faster."),
        new Skill("Flex", 19, 3, SELF_BUFF, 0, (int)STATUS_EFFECTS.TENACITY, "Gains Tenacity."),
        new Skill("Pump Up", 19, 0, PASSIVE, 0, 0, "Raises the Strength of the party."),
        new Skill("Bite", HeroData.CLASS_NATURE_WOLF, 3, STRIKE, 1.8, 1, "A vicious bite."),
        new Skill("Pack Animal", HeroData.CLASS_NATURE_WOLF, 0, PASSIVE, 0, 0, "Raises the Agility of the other Heroes."),
        new Skill("Frost Bite", HeroData.CLASS_NATURE_ARCTIC_WOLF, 3, AILMENT, 1.2, 1, "A freezing bite that may stun."),
        new Skill("Thick Coat", HeroData.CLASS_NATURE_ARCTIC_WOLF, 0, PASSIVE, 0, 0, "A thick coat softens blows."),
        new Skill("Charge", HeroData.CLASS_NATURE_BOAR, 3, STRIKE, 2.2, 1, "A charging blow."),
        new Skill("Web", HeroData.CLASS_GIANT_SPIDER, 3, AILMENT, 0.8, 7, "Webs may leave the enemy <Immobile>."),
        new Skill("Night Vision", HeroData.CLASS_GIANT_SPIDER, 0, PASSIVE, 0, 0, "Stronger in the Caves."),
        new Skill("Maul", HeroData.CLASS_LION, 4, STRIKE, 2.5, 1, "A mauling for 250% damage."),
        new Skill("Tongue Lash", HeroData.CLASS_TOAD, 3, STRIKE, 1.5, 7, "<Nature> damage."),
        new Skill("Leaper", HeroData.CLASS_TOAD, 0, PASSIVE, 0, 0, "Higher initiative."),
        new Skill("Pollen", HeroData.CLASS_BUTTERFLY, 3, AILMENT, 0.5, 6, "Pollen that may <Charm>."),
        new Skill("Wind Dancer", HeroData.CLASS_BUTTERFLY, 0, PASSIVE, 0, 0, "Dances out of the way of most attacks."),
        new Skill("Lycanthropy", HeroData.CLASS_WEREWOLF, 4, SELF_BUFF, 0, 8, "Rage of the wolf: more attack, less defense."),
        new Skill("Venom Strike", HeroData.CLASS_COBRA, 3, AILMENT, 1, 2, "A strike that may <Poison>."),
        new Skill("Molting Skin", HeroData.CLASS_COBRA, 0, PASSIVE, 0, 0, "Defense grows with health."),
        new Skill("Healing Horn", HeroData.CLASS_UNICORN, 4, HEAL, 0.35, 0, "Heals every Hero by 35% of their health."),
        new Skill("Galloping", HeroData.CLASS_UNICORN, 0, PASSIVE, 0, 0, "Gallops to battle."),
        new Skill("Deadly Stare", HeroData.CLASS_COCKATRICE, 3, SPECIAL, 0, 1, "The next enemy to attack this Hero is likely stunned."),
        new Skill("Spores", HeroData.CLASS_MUSHROOM, 4, SPECIAL, 0, 2, "Enemies that act may be poisoned by spores."),
        new Skill("Poison Immunity", HeroData.CLASS_MUSHROOM, 0, PASSIVE, 0, 0, "The party cannot be poisoned."),
        new Skill("Bone Toss", HeroData.CLASS_SKELETON_FOOT_SOLDIER, 3, STRIKE, 1.5, 1, "A thrown bone."),
        new Skill("Skeletal Dodging", HeroData.CLASS_SKELETON_FOOT_SOLDIER, 0, PASSIVE, 0, 0, "Rattling bones."),
        new Skill("Infect", HeroData.CLASS_ZOMBIE, 3, AILMENT, 1, 2, "A bite that may <Poison>."),
        new Skill("Haunt", HeroData.CLASS_GHOST, 3, AILMENT, 1, 1, "A haunting that may stun."),
        new Skill("Spirit Aura", HeroData.CLASS_GHOST, 0, PASSIVE, 0, 0, "Spikes from the party's Spirit."),
        new Skill("Curse", HeroData.CLASS_MUMMY, 3, AILMENT, 1, 7, "A curse that may leave the enemy <Immobile>."),
        new Skill("Mummy's Curse", HeroData.CLASS_MUMMY, 0, PASSIVE, 0, 0, "+25% <Fire> and <Dark> damage for the party."),
        new Skill("Soul Drain", HeroData.CLASS_LICH, 3, STRIKE, 2, 3, "<Nether> damage."),
        new Skill("Ancient Knowledge", HeroData.CLASS_LICH, 0, PASSIVE, 0, 0, "Raises the Intelligence of the other Heroes."),
        new Skill("Eye Beam", HeroData.CLASS_BEHOLDER, 3, STRIKE, 2.5, 5, "<Light> damage."),
        new Skill("Drain", HeroData.CLASS_VAMPIRE, 3, STRIKE, 1.5, 6, "<Dark> damage."),
        new Skill("Night Mastery", HeroData.CLASS_VAMPIRE, 0, PASSIVE, 0, 0, "Much stronger in the Caves."),
        new Skill("Dark Slash", HeroData.CLASS_BONE_KNIGHT, 3, STRIKE, 2.2, 6, "<Dark> damage."),
        new Skill("Missile Barrage", HeroData.CLASS_BATTLE_WALKER, 4, SWEEP, 1.2, 4, "<Lightning> damage to every enemy."),
        new Skill("Heavy Plating", HeroData.CLASS_BATTLE_WALKER, 0, PASSIVE, 0, 0, "Raises the defense of the party."),
        new Skill("Repair", HeroData.CLASS_SUPPLY_BOT, 3, HEAL, 0.3, 0, "Heals every Hero by 30% of their health."),
        new Skill("Laser", HeroData.CLASS_LASER_DRONE, 3, STRIKE, 2, 4, "<Lightning> damage."),
        new Skill("Machine", HeroData.CLASS_LASER_DRONE, 0, PASSIVE, 0, 0, "Immune to poison."),
        new Skill("Mind Control", HeroData.CLASS_OVERMIND, 4, AILMENT, 0.5, 6, "May <Charm> the enemy."),
        new Skill("Molecular Runes", HeroData.CLASS_OVERMIND, 0, PASSIVE, 0, 0, "Runes that strengthen the body."),
        new Skill("Shock Trap", HeroData.CLASS_GADGETEER, 3, AILMENT, 1, 1, "<Lightning> that may stun."),
        new Skill("Mechanical Tweaking", HeroData.CLASS_GADGETEER, 0, PASSIVE, 0, 0, "Tweaks the party's machines."),
        new Skill("Overclock", HeroData.CLASS_CYBORG, 3, SELF_BUFF, 0, 4, "Gains Haste."),
        new Skill("Robotic Armor", HeroData.CLASS_CYBORG, 0, PASSIVE, 0, 0, "Armor of a machine."),
        new Skill("Taunt", HeroData.CLASS_TANK, 3, SELF_BUFF, 0, 14, "Draws every attack, with doubled defense."),
        new Skill("Fortification", HeroData.CLASS_TANK, 0, PASSIVE, 0, 0, "Raises the defense of the other Heroes."),
        new Skill("Homing Missile", HeroData.CLASS_SEEKER, 3, STRIKE, 2, 4, "<Lightning> damage."),
        new Skill("Slam", HeroData.CLASS_GOLEM, 3, AILMENT, 1.5, 1, "A slam that may stun."),
        new Skill("Machine, Iron Will", HeroData.CLASS_GOLEM, 0, PASSIVE, 0, 0, "A machine that draws the enemy's attacks."),
        new Skill("Fire Breath", HeroData.CLASS_RED_DRAGON, 4, SWEEP, 1.5, 2, "<Fire> damage to every enemy."),
        new Skill("Unnatural Haste", HeroData.CLASS_RED_DRAGON, 0, PASSIVE, 0, 0, "Raises the Agility of the party."),
        new Skill("Poison Breath", HeroData.CLASS_GREEN_DRAGON, 4, SWEEP, 1.5, 7, "<Nature> damage to every enemy."),
        new Skill("Triple Bite", HeroData.CLASS_HYDRA, 4, STRIKE, 3, 1, "Three heads bite at once."),
        new Skill("Multi-Headed", HeroData.CLASS_HYDRA, 0, PASSIVE, 0, 0, "Normal attacks strike once per head."),
        new Skill("Ethereal Breath", HeroData.CLASS_GHOST_DRAGON, 4, SWEEP, 1.5, 3, "<Nether> damage to every enemy."),
        new Skill("Ghostly Energy", HeroData.CLASS_GHOST_DRAGON, 0, PASSIVE, 0, 0, "Skills cool down a turn faster."),
        new Skill("Steel Breath", HeroData.CLASS_METAL_DRAGON, 4, SWEEP, 1.5, 1, "Physical damage to every enemy."),
        new Skill("Reflective Scales", HeroData.CLASS_METAL_DRAGON, 0, PASSIVE, 0, 0, "May reflect an attack back at the attacker."),
        new Skill("Dark Breath", HeroData.CLASS_DARK_DRAGON, 4, SWEEP, 1.5, 6, "<Dark> damage to every enemy."),
        new Skill("Light Breath", HeroData.CLASS_LIGHT_DRAGON, 4, SWEEP, 1.5, 5, "<Light> damage to every enemy."),
        new Skill("Illumination", HeroData.CLASS_LIGHT_DRAGON, 0, PASSIVE, 0, 0, "The party cannot be blinded."),
        new Skill("Barbed Tail", HeroData.CLASS_BARBED_DRAKE, 3, AILMENT, 1.5, 5, "A barbed lash that makes the enemy <Bleed>."),
        new Skill("Adamant Spikes", HeroData.CLASS_BARBED_DRAKE, 0, PASSIVE, 0, 0, "Attackers are hurt by spikes."),
        new Skill("Pumpkin Bomb", HeroData.CLASS_JACKOLANTERN, 4, SWEEP, 1.2, 2, "<Fire> damage to every enemy."),
        new Skill("Undead, Halloween Spirit", HeroData.CLASS_JACKOLANTERN, 0, PASSIVE, 0, 0, "Strengthens the Undead of the party."),
        new Skill("Seed Spit", HeroData.CLASS_PUMPKINHEAD, 3, STRIKE, 2, 7, "<Nature> damage."),
        new Skill("Hug", HeroData.CLASS_TEDDY, 3, HEAL, 0.3, 0, "Heals every Hero by 30% of their health."),
        new Skill("Spirit of the Season", HeroData.CLASS_TEDDY, 0, PASSIVE, 0, 0, "Raises the party's stats and loot."),
        new Skill("Gift", HeroData.CLASS_SANTA, 5, PARTY_BUFF, 0, 11, "Every Hero gains Gold Up."),
        new Skill("He Knows", HeroData.CLASS_SANTA, 0, PASSIVE, 0, 0, "Shows every enemy's health."),
        new Skill("Vicious Bite", HeroData.CLASS_BUNNY, 4, STRIKE, 3, 1, "Triple damage."),
        new Skill("Big, Pointy Teeth", HeroData.CLASS_BUNNY, 0, PASSIVE, 0, 0, "Double attack with no weapon or a claw."),
        new Skill("Assassinate", HeroData.CLASS_ASSASSIN, 5, STRIKE, 3.5, 1, "350% damage."),
        new Skill("Stealth", HeroData.CLASS_ASSASSIN, 0, PASSIVE, 0, 0, "Attacks at this Hero are redirected at random."),
        new Skill("Ballad", HeroData.CLASS_BARD, 4, PARTY_BUFF, 0, 4, "Every Hero gains Haste."),
        new Skill("Jump", HeroData.CLASS_DRAGOON, 3, STRIKE, 2.5, 1, "250% damage from above."),
        new Skill("Dragon Mastery", HeroData.CLASS_DRAGOON, 0, PASSIVE, 0, 0, "Strengthens the dragons of the party."),
        new Skill("Sharpshot", HeroData.CLASS_HUNTER, 3, SPECIAL, 1, 1, "An attack that always lands a critical hit."),
        new Skill("Mirage", HeroData.CLASS_ILLUSIONIST, 4, PARTY_BUFF, 0, 17, "Every Hero gains Evasion."),
        new Skill("Doppelganger", HeroData.CLASS_ILLUSIONIST, 0, PASSIVE, 0, 0, "Doubles dodge attacks while skills cool down."),
        new Skill("Volley", HeroData.CLASS_RANGER, 3, SWEEP, 1, 1, "Arrows at every enemy."),
        new Skill("Rune Blast", HeroData.CLASS_RUNE_MAGE, 3, STRIKE, 2.5, 0, "Damage of a random element."),
        new Skill("Arcane Diviner", HeroData.CLASS_RUNE_MAGE, 0, PASSIVE, 0, 0, "Elemental advantage deals double damage."),
        new Skill("Scavenge", HeroData.CLASS_SCOUT, 3, SPECIAL, 1, 1, "An attack that makes a loot drop far more likely."),
        new Skill("Advanced Scouting", HeroData.CLASS_SCOUT, 0, PASSIVE, 0, 0, "Much higher initiative."),
        new Skill("Shadow Strike", HeroData.CLASS_SHADOW, 3, STRIKE, 2.5, 6, "<Dark> damage."),
        new Skill("Absorb", HeroData.CLASS_SLIME, 3, HEAL, 0.25, 0, "Heals every Hero by 25% of their health."),
        new Skill("Consuming", HeroData.CLASS_SLIME, 0, PASSIVE, 0, 0, "Grows with every enemy killed; wears no equipment."),
        new Skill("Peck", HeroData.CLASS_CHICKEN, 2, STRIKE, 1.2, 1, "Bock!"),
        // Classes whose passive is another class's (the first entry of a name is its base class).
        new Skill("Thick Coat", HeroData.CLASS_NATURE_BOAR, 0, PASSIVE, 0, 0, "A thick coat softens blows."),
        new Skill("Maul", HeroData.CLASS_BEAR, 4, STRIKE, 2.5, 1, "A mauling for 250% damage."),
        new Skill("Thick Coat", HeroData.CLASS_BEAR, 0, PASSIVE, 0, 0, "A thick coat softens blows."),
        new Skill("Intimidating", HeroData.CLASS_LION, 0, PASSIVE, 0, 0, "Enemies may be stunned at the start of battle."),
        new Skill("Pack Animal", HeroData.CLASS_WEREWOLF, 0, PASSIVE, 0, 0, "Raises the Agility of the other Heroes."),
        new Skill("Leaper", HeroData.CLASS_COCKATRICE, 0, PASSIVE, 0, 0, "Higher initiative."),
        new Skill("Poison Immunity", HeroData.CLASS_ZOMBIE, 0, PASSIVE, 0, 0, "The party cannot be poisoned."),
        new Skill("Night Vision", HeroData.CLASS_BEHOLDER, 0, PASSIVE, 0, 0, "Stronger in the Caves."),
        new Skill("Shroud of Darkness", HeroData.CLASS_BONE_KNIGHT, 0, PASSIVE, 0, 0, "Darkness shields the party: every Hero dodges more often."),
        new Skill("Quick Hands", HeroData.CLASS_SUPPLY_BOT, 0, PASSIVE, 0, 0, "Using an item may grant another action at once."),
        new Skill("Machine", HeroData.CLASS_SEEKER, 0, PASSIVE, 0, 0, "Immune to poison."),
        new Skill("Poison Immunity", HeroData.CLASS_GREEN_DRAGON, 0, PASSIVE, 0, 0, "The party cannot be poisoned."),
        new Skill("Shroud of Darkness", HeroData.CLASS_DARK_DRAGON, 0, PASSIVE, 0, 0, "Darkness shields the party: every Hero dodges more often."),
        new Skill("Undead, Halloween Spirit", HeroData.CLASS_PUMPKINHEAD, 0, PASSIVE, 0, 0, "Strengthens the Undead of the party."),
        new Skill("Spiritual Resonance", HeroData.CLASS_BARD, 0, PASSIVE, 0, 0, "Raises the Spirit of the other Heroes."),
        new Skill("Eyes on the Prize", HeroData.CLASS_HUNTER, 0, PASSIVE, 0, 0, "+25% gold found."),
        new Skill("Friend of the Forest", HeroData.CLASS_RANGER, 0, PASSIVE, 0, 0, "Stronger in the Forest."),
        new Skill("Stealth", HeroData.CLASS_SHADOW, 0, PASSIVE, 0, 0, "Attacks at this Hero are redirected at random."),
        new Skill("Leaper", HeroData.CLASS_CHICKEN, 0, PASSIVE, 0, 0, "Higher initiative."),
        new Skill("Fortification II", -1, 0, PASSIVE, 0, 0, "Greatly raises the defense of the other Heroes."),
        new Skill("Pump Up II", -1, 0, PASSIVE, 0, 0, "Greatly raises the Strength of the party."),
        new Skill("Eyes on the Prize II", -1, 0, PASSIVE, 0, 0, "+50% gold found."),
        new Skill("Spiritual Resonance II", -1, 0, PASSIVE, 0, 0, "Greatly raises the Spirit of the other Heroes."),
        new Skill("Fiery Breath II", -1, 0, PASSIVE, 0, 0, "Normal attacks also burn for 50% <Fire> damage."),
        new Skill("Fiery Breath III", -1, 0, PASSIVE, 0, 0, "Normal attacks also burn for 100% <Fire> damage."),
        new Skill("Willpower II", -1, 0, PASSIVE, 0, 0, "Three quarters of all ailments are shrugged off."),
        new Skill("Galloping II", -1, 0, PASSIVE, 0, 0, "Gallops to battle."),
        new Skill("Dimensional Manipulation II", -1, 0, PASSIVE, 0, 0, "Skills cool down two turns faster."),
        new Skill("Dimensional Manipulation III", -1, 0, PASSIVE, 0, 0, "Skills cool down three turns faster."),
    };

    /// <summary>
    /// Linear search of the whole table, run on every call that takes a name; returns null for an
    /// unknown name.
    /// </summary>
    static Skill Find(string name)
    {
        // FirstOrDefault stops at the first match, so for a name listed more than once (Thick
        // Coat, Leaper, Poison Immunity) only the first entry is ever seen here.
        return skills.FirstOrDefault(x => x.name == name);
    }

    /// <summary>
    /// Nothing is checked: the name may be absent from the table, and the HeroScript stays unset
    /// until setHeroObject is called.
    /// </summary>
    public SkillScript(HeroData h, string name)
    {
        hero = h;
        skillname = name;
    }

    /// <summary>
    /// Needed before Process when hero.heroScript is not the object that should act, since
    /// heroObject wins whenever it is not null.
    /// </summary>
    public void setHeroObject(HeroScript h)
    {
        heroObject = h;
    }

    /// <summary>
    /// Builds the text shown for the skill from its entry.
    /// </summary>
    public string Description()
    {
        Skill s = Find(skillname);
        if (s == null) return string.Empty;
        // Passives have no cooldown, so their text is the description alone.
        if (s.kind == PASSIVE) return s.description;
        // For example Power Strike reads "A heavy blow for double damage. Cooldown: 3 turns."
        return s.description + " Cooldown: " + s.cooldown + " turns.";
    }

    /// <summary>
    /// True only for a known name whose entry is not PASSIVE; an unknown name counts as not active.
    /// </summary>
    public static bool isActiveSkill(string name)
    {
        Skill s = Find(name);
        return s != null && s.kind != PASSIVE;
    }

    /// <summary>
    /// The hero class the skill comes from; -1 when none does.
    /// </summary>
    public static int BaseHeroClassNum(string name)
    {
        // Goes through Find, so a repeated passive such as Thick Coat reports the class of its
        // first entry, the arctic wolf, not the boar or bear listed later.
        Skill s = Find(name);
        // Both an unknown name and the gem-only entries built with -1 give -1 here.
        return s == null ? -1 : s.baseClass;
    }

    /// <summary>
    /// The active (or passive) skill of a base class.
    /// </summary>
    public static string ClassSkill(int classNum, bool active)
    {
        // Matches on class and on whether the kind is PASSIVE; active is compared with kind !=
        // PASSIVE, so any non-passive kind counts as active. For the boar, asking for the passive
        // skips Charge and reaches the later Thick Coat entry.
        Skill s = skills.FirstOrDefault(x => x.baseClass == classNum && (x.kind != PASSIVE) == active);
        // A class with no entry of the asked sort, such as a passive for a class listed only with
        // an active, gives an empty string.
        return s == null ? string.Empty : s.name;
    }

    /// <summary>
    /// Skills that strike must be given an enemy; the others work on the party at once.
    /// </summary>
    public bool CanTargetEnemy()
    {
        // Looked up on each call rather than kept, so a changed skillname takes effect at once.
        Skill s = Find(skillname);
        // SPECIAL entries split by power: Steal, Thrust, Sharpshot and Scavenge have power above 0
        // and need a target, while Protect, Deadly Stare and Spores have 0 and act on the user
        // alone.
        return s != null && (s.kind == STRIKE || s.kind == SWEEP || s.kind == AILMENT || (s.kind == SPECIAL && s.power > 0));
    }

    /// <summary>
    /// Uses the skill (on target, for those that strike), starts its cooldown and hands the turn on.
    /// </summary>
    public void Process(EnemyScript target)
    {
        // An unknown name gives null here and leaves the method at the PASSIVE check below, before
        // any cooldown or label.
        Skill s = Find(skillname);
        // Chosen before the null check, but only used after it.
        HeroScript h = heroObject != null ? heroObject : hero.heroScript;
        // Passives and unknown names return here with no cooldown, label or turn change.
        if (s == null || s.kind == PASSIVE) return;
        // The cooldown starts before the effect, so it is set even if the effect does nothing.
        turnsToCooldown = s.cooldown;
        TextScript.ShowTempLabel(skillname + "!", 1f);
        // Worked example: a total attack of 1000 with Power Strike's power 2 gives 2000; HEAL,
        // SELF_BUFF and PARTY_BUFF entries have power 0, so dmg is 0 for them and is not used.
        IdleNumber dmg = new IdleNumber(hero.TotalCurrentAttack().toDouble() * s.power);
        // Built from arg for every kind; only STRIKE and SWEEP damage actually use it, AILMENT
        // makes its own below.
        ElementalTrait element = new ElementalTrait(s.arg);
        switch (s.kind)
        {
            case STRIKE:
                // An arg of 0 (Rune Blast) means a random element for this one strike.
                if (s.arg == 0) element = ElementalTrait.RandomElement();
                // target must be non-null here; CanTargetEnemy tells callers which skills need
                // one.
                target.DamageEnemy(dmg, element, h);
                break;
            case SWEEP:
                // Every living enemy is hit for the same amount; Juggle's arg 0 draws a new random
                // element per enemy inside the loop.
                foreach (EnemyScript e in Battle.livingEnemies())
                {
                    // Each enemy gets an IdleNumber made from dmg rather than the dmg object
                    // itself.
                    e.DamageEnemy(new IdleNumber(dmg), s.arg == 0 ? ElementalTrait.RandomElement() : element, h);
                }
                break;
            case AILMENT:
                // Here arg is the status to inflict, so the damage element is picked from it: 7
                // when arg is 2 or 7, otherwise 1. Venom Strike (arg 2) thus hits with element 7
                // and Blood Strike (arg 5) with element 1.
                target.DamageEnemy(dmg, new ElementalTrait(s.arg == 2 || s.arg == 7 ? 7 : 1), h);
                // The chance passed on starts at 0.6 and is cut for bosses: 0.3 for a mini boss,
                // 0.15 for a major boss, and 0.075 if the enemy is flagged as both.
                float chance = 0.6f;
                if (target.isMiniBoss) chance *= 0.5f;
                if (target.isMajorBoss) chance *= 0.25f;
                // The status is only tried on an enemy not yet done after the hit, and is added
                // only when StatusEffectResisted returns false.
                if (!target.done && !target.StatusEffectResisted(s.arg, chance)) target.AddStatusEffect(s.arg);
                break;
            case HEAL:
                foreach (HeroScript hs in Battle.livingHeroes())
                {
                    // Each living hero heals from their own max health, scaled by the caster's
                    // healing multiplier: max health 500, First Aid's 0.3 and a multiplier of 1
                    // give 150.
                    hs.HealHero(new IdleNumber(hs.heroData.MaxHealth().toDouble() * s.power * hero.HealingSkillMultiplier()), false);
                }
                break;
            case SELF_BUFF:
                // For SELF_BUFF, arg is the status the user gains, for example Frenzy's
                // STATUS_EFFECTS.FRENZY.
                h.AddStatusEffect(new StatusEffect(s.arg));
                break;
            case PARTY_BUFF:
                foreach (HeroScript hs in Battle.livingHeroes())
                {
                    // Each living hero gets its own StatusEffect built from arg.
                    hs.AddStatusEffect(new StatusEffect(s.arg));
                }
                break;
            case SPECIAL:
                // The special skills are told apart by name, not by any field of the entry.
                if (skillname == "Protect")
                {
                    // The protecting flag and the status from arg (13 for Protect) are set
                    // together.
                    h.protecting = true;
                    h.AddStatusEffect(new StatusEffect(s.arg));
                }
                else if (skillname == "Deadly Stare") h.hasDeadlyStare = true;
                else if (skillname == "Spores") h.hasSpores = true;
                else
                {
                    // These flags are set before the attack below so that it can see them; Thrust
                    // and Scavenge set static flags on HeroScript, Sharpshot sets one on the
                    // hero's data.
                    if (skillname == "Thrust") HeroScript.UsingThrust = true;
                    if (skillname == "Scavenge") HeroScript.UsingScavenge = true;
                    if (skillname == "Sharpshot") hero.usingSharpshot = true;
                    // The stolen flag lets each enemy be stolen from once; later Steals still
                    // attack but give no loot.
                    if (skillname == "Steal" && !target.stolen)
                    {
                        target.stolen = true;
                        target.GetLoot();
                    }
                    // The attacking specials end here, without the spell animation or the timed
                    // turn hand-off below.
                    h.Attack(target);
                    return;
                }
                break;
        }
        // Reached by every kind except the attacking specials, which returned above.
        h.transform.GetComponent<Animator>().SetTrigger("Spell1");
        // The wait shrinks with the game's speed: with SpeedMultiplier 2 the next turn comes after
        // 0.5 seconds.
        h.StartCoroutine(Battle.NextTurnAfterTime(1f / PrimaryData.SpeedMultiplier));
    }
}
