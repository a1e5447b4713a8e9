/*
 * Holds the area identifiers and the static state for the area being played, and derives per-area
 * numbers from how many times the player has dimension warped. Each warp adds 3 to an area's level
 * count and 100 to its level addition, both truncated to int. SetLevel stores the chosen area in
 * the static level field, swaps the background sprite on this object, then calls SetLevelData,
 * which sets totalLevels and sublevelsPerLevel from that field. LevelName, isMiniBoss and the
 * parameterless LevelAddition also read level, so they reflect whatever SetLevel last stored.
 */
using UnityEngine;


public class Level : MonoBehaviour {
	
	/// <summary>
	/// Area ids run from 1 to 23. A main area and its sub-bosses share a name and background. The
	/// value 0 matches none of them, so it falls through to each switch's default.
	/// </summary>
	public const int
	FOREST2 = 1,
	FOREST_SUBBOSS = 2,
	FOREST_SUBBOSS_2 = 3,
	GRAVEYARD = 4,
	GRAVEYARD_SUBBOSS = 5,
	GRAVEYARD_SUBBOSS_2= 6,
	FACTORY = 7,
	FACTORY_SUBBOSS = 8,
	FACTORY_SUBBOSS_2 = 9,
	MUSHROOM = 10,
	MUSHROOM_SUBBOSS = 11,
	MUSHROOM_SUBBOSS_2 = 12,
	VOLCANO = 13,
	VOLCANO_SUBBOSS = 14,
	VOLCANO_SUBBOSS_2 = 15,
	DRAGON = 16,
	ENDLESSDUNGEON = 17,
	LAKE = 18,
	SPACE = 19,
	CASTLE = 20,
	LAKE_SUBBOSS = 21,
	LAKE_SUBBOSS_2 = 22,
	DW_BOSS = 23;
	
	/// <summary>
	/// Sub-levels in each level of the current area: 10 for main areas and the endless dungeon, 1
	/// for sub-boss fights, as written by SetLevelData.
	/// </summary>
	public static int sublevelsPerLevel = 10;
	/// <summary>
	/// Level count for the current area, written by SetLevelData and also by TotalLevels as a side
	/// effect.
	/// </summary>
	public static int totalLevels = 10;
	/// <summary>
	/// Current area id; it must be set before calling the methods that take no area argument.
	/// </summary>
	public static int level; 
	/// <summary>
	/// Reset to 1 by SetLevel whenever an area is entered.
	/// </summary>
	public static int currentHighest = 1;
	
	/// <summary>
	/// True only for the forest, graveyard, factory, mushroom and volcano sub-boss ids; the lake
	/// sub-bosses and DW_BOSS return false.
	/// </summary>
	public static bool isMiniBoss(){
		return (level == FOREST_SUBBOSS || level == FOREST_SUBBOSS_2 || level == GRAVEYARD_SUBBOSS ||
		level == GRAVEYARD_SUBBOSS_2 || level == MUSHROOM_SUBBOSS || level == MUSHROOM_SUBBOSS_2 || 
		level == FACTORY_SUBBOSS || level == FACTORY_SUBBOSS_2 || level == VOLCANO_SUBBOSS ||
		level == VOLCANO_SUBBOSS_2);
	}
	
	//this is for one large continous game, adding x free levels depending on how many times you have dimension warped.
	private static int DimensionAddition(){
		// With 2 warps this gives 200; the product is truncated by the int cast.
		return (int)(100d*PrimaryData.timesDimensionWarped);
	}
	
	/// <summary>
	/// Three extra levels per warp, so 2 warps add 6 to every area's level count and boss
	/// threshold.
	/// </summary>
	public static int DimensionLevelCountAddition(){
		return (int)(3d*PrimaryData.timesDimensionWarped);
	}
	
	/// <summary>
	/// Returns the area's base level count plus the warp bonus and also writes it to totalLevels.
	/// Unknown ids, sub-boss ids, DW_BOSS and the endless dungeon return 1 and leave totalLevels
	/// alone. Unlike SetLevelData, it never substitutes 10000 for a finished area.
	/// </summary>
	public static int TotalLevels(int lvl){
		switch(lvl){
			case FOREST2:
				// 10 levels for Forest and Graveyard, 15 for Factory, 20 for Magic Realm.
				return totalLevels = 10 + DimensionLevelCountAddition();
			case GRAVEYARD:
				return totalLevels = 10 + DimensionLevelCountAddition();
			case FACTORY:
				return totalLevels = 15 + DimensionLevelCountAddition();
			case MUSHROOM:
				return totalLevels = 20 + DimensionLevelCountAddition();
			case VOLCANO:
				return totalLevels = 25 + DimensionLevelCountAddition();
			case DRAGON:
				return totalLevels = 50 + DimensionLevelCountAddition();
			case LAKE:
				return totalLevels = 25 + DimensionLevelCountAddition();
			case SPACE:
				return totalLevels = 50 + DimensionLevelCountAddition();
			case CASTLE:
				return totalLevels = 30 + DimensionLevelCountAddition();
			default:
				return 1;
		}
	}
	
	/// <summary>
	/// Applies the per-area offset to the static level field.
	/// </summary>
	public static int LevelAddition(){
		return LevelAddition(level);
	}
	
	/// <summary>
	/// Offset built from the warp values on a per-area base of 0, 50, 100, 130, 150 or 175; with
	/// one warp, Factory gives 50 + 3*2 + 100 = 156. The Forest and Graveyard main areas scale the
	/// warp part up across their first ten levels: with 100 and currentLevel 3 the divisor is 10/3,
	/// giving (int)30.0 = 30, and from currentLevel 10 on the full 100 applies. Without warps, both
	/// of those areas return 0.
	/// </summary>
	public static int LevelAddition(int lvl){
		switch(lvl){
			case FOREST2:
			int lvlAdd = DimensionAddition();
				// A currentLevel of 0 divides by zero in float, which gives an infinite divisor
				// and an addition of 0.
				if(lvlAdd > 0 && PrimaryData.currentLevel <= 10){
					lvlAdd = (int)(DimensionAddition()/(10f/PrimaryData.currentLevel));
				}
				return lvlAdd;
			case FOREST_SUBBOSS:
				return DimensionAddition();
			case FOREST_SUBBOSS_2:
				return DimensionAddition();
			case GRAVEYARD:
				int lvlAdd2 = DimensionAddition();
				if(lvlAdd2 > 0 && PrimaryData.currentLevel <= 10){
					lvlAdd2 = (int)(DimensionAddition()/(10f/PrimaryData.currentLevel));
				}
				return lvlAdd2;
			case GRAVEYARD_SUBBOSS:
				// Graveyard sub-bosses add the level-count bonus on top of the warp addition,
				// unlike the Forest sub-bosses above.
				return DimensionLevelCountAddition()+DimensionAddition();
			case GRAVEYARD_SUBBOSS_2:
				return DimensionLevelCountAddition()+DimensionAddition();
			case FACTORY:
				return 50 + DimensionLevelCountAddition()*2+DimensionAddition();
			case FACTORY_SUBBOSS:
				return 50 + DimensionLevelCountAddition()*2+DimensionAddition();
			case FACTORY_SUBBOSS_2:
				return 50 + DimensionLevelCountAddition()*2+DimensionAddition();
			case MUSHROOM:
				return 50 + DimensionLevelCountAddition()*3+DimensionAddition();
			case MUSHROOM_SUBBOSS:
				return 50 + DimensionLevelCountAddition()*3+DimensionAddition();
			case MUSHROOM_SUBBOSS_2:
				return 50 + DimensionLevelCountAddition()*3+DimensionAddition();
			case VOLCANO:
				return 100 + DimensionLevelCountAddition()*4+DimensionAddition();
			case VOLCANO_SUBBOSS:
				return 100 + DimensionLevelCountAddition()*4+DimensionAddition();
			case VOLCANO_SUBBOSS_2:
				return 100 + DimensionLevelCountAddition()*4+DimensionAddition();
			case LAKE:
				// Only the main Lake area adds the current level number, so the offset grows
				// through the area while its sub-bosses stay fixed.
				return 100 + DimensionLevelCountAddition()*5+DimensionAddition() + PrimaryData.currentLevel;
			case LAKE_SUBBOSS:
				return 100 + DimensionLevelCountAddition()*5+DimensionAddition();
			case LAKE_SUBBOSS_2:
				return 100 + DimensionLevelCountAddition()*5+DimensionAddition();
			case DRAGON:
				return 150 + DimensionLevelCountAddition()*9+DimensionAddition();
			case SPACE:
				return 175 + DimensionLevelCountAddition()*10+DimensionAddition();
			case CASTLE:
				return 130 + DimensionLevelCountAddition()*7+DimensionAddition();
			case DW_BOSS:
				return 175 + DimensionLevelCountAddition()*10+DimensionAddition();
			// Unlisted ids, including ENDLESSDUNGEON, get no offset.
			default:
				return 0;			
		}
	}
	
	/// <summary>
	/// Display name for an area: sub-boss ids share their main area's name, and unknown ids fall
	/// back to Figaro Forest. The parameterless overload below repeats this mapping, so both must
	/// be changed together.
	/// </summary>
	public static string LevelName(int lvl){
		switch(lvl){
			case FOREST2:
				return "Figaro Forest";
			case FOREST_SUBBOSS:
				return "Figaro Forest";
			case FOREST_SUBBOSS_2:
				return "Figaro Forest";
			case GRAVEYARD:
				return "Graveyards";
			case GRAVEYARD_SUBBOSS:
				return "Graveyards";
			case GRAVEYARD_SUBBOSS_2:
				return "Graveyards";
			case FACTORY:
				return "Caves to the Factory";
			case FACTORY_SUBBOSS:
				return "Caves to the Factory";
			case FACTORY_SUBBOSS_2:
				return "Caves to the Factory";
			case MUSHROOM:
				return "Magic Realm";
			case MUSHROOM_SUBBOSS:
				return "Magic Realm";
			case MUSHROOM_SUBBOSS_2:
				return "Magic Realm";
			case VOLCANO:
				return "Mount Firax";
			case VOLCANO_SUBBOSS:
				return "Mount Firax";
			case VOLCANO_SUBBOSS_2:
				return "Mount Firax";
			case DRAGON:
				return "Dragon's Pike";
			case ENDLESSDUNGEON:
				return "I.D. Dungeon";
			case LAKE:
				return "The Depths";
			case LAKE_SUBBOSS:
				return "The Depths";
			case LAKE_SUBBOSS_2:
				return "The Depths";
			case SPACE:
				return "The Outer Worlds";
			case CASTLE:
				return "The Castle";
			case DW_BOSS:
				return "Between Space and Time";
			default:
				return "Figaro Forest";			
		}
	}
	
	/// <summary>
	/// Same mapping as LevelName(int), applied to the static level field.
	/// </summary>
	public static string LevelName(){
		switch(level){
			case FOREST2:
				return "Figaro Forest";
			case FOREST_SUBBOSS:
				return "Figaro Forest";
			case FOREST_SUBBOSS_2:
				return "Figaro Forest";
			case GRAVEYARD:
				return "Graveyards";
			case GRAVEYARD_SUBBOSS:
				return "Graveyards";
			case GRAVEYARD_SUBBOSS_2:
				return "Graveyards";
			case FACTORY:
				return "Caves to the Factory";
			case FACTORY_SUBBOSS:
				return "Caves to the Factory";
			case FACTORY_SUBBOSS_2:
				return "Caves to the Factory";
			case MUSHROOM:
				return "Magic Realm";
			case MUSHROOM_SUBBOSS:
				return "Magic Realm";
			case MUSHROOM_SUBBOSS_2:
				return "Magic Realm";
			case VOLCANO:
				return "Mount Firax";
			case VOLCANO_SUBBOSS:
				return "Mount Firax";
			case VOLCANO_SUBBOSS_2:
				return "Mount Firax";
			case DRAGON:
				return "Dragon's Pike";
			case ENDLESSDUNGEON:
				return "I.D. Dungeon";
			case LAKE:
				return "The Depths";
			case LAKE_SUBBOSS:
				return "The Depths";
			case LAKE_SUBBOSS_2:
				return "The Depths";
			case SPACE:
				return "The Outer Worlds";
			case CASTLE:
				return "The Castle";
			case DW_BOSS:
				return "Between Space and Time";
			default:
				return "Figaro Forest";			
		}
	}
	
	/// <summary>
	/// The static level is stored first because the private SetLevel and SetLevelData read only
	/// that field.
	/// </summary>
	public void SetLevel(int lvl){
		level = lvl;
		SetLevel();
	}
	
	/// <summary>
	/// Branches on the static level field rather than on lvl, so level must already hold the area.
	/// Main areas get their base level count plus the warp bonus and 10 sub-levels; once the
	/// highest level reached passes that count, totalLevels becomes 10000. Sub-boss ids and DW_BOSS
	/// get one level with one sub-level, and unlisted ids leave both fields as they were.
	/// </summary>
	public static void SetLevelData(int lvl){	
		if(level == FOREST2){
			totalLevels = 10 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestForestLevel > totalLevels){ //DONE WITH ALL LEVELS, NO MORE ACCESSIBLE
				totalLevels = 10000;
			}
		}else if(level == FOREST_SUBBOSS){
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == FOREST_SUBBOSS_2){
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == GRAVEYARD){
			totalLevels = 10 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestGraveyardLevel > totalLevels){ //DONE WITH ALL LEVELS, NO MORE ACCESSIBLE
				totalLevels = 10000;
			}
		}else if(level == GRAVEYARD_SUBBOSS){
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == GRAVEYARD_SUBBOSS_2){
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == FACTORY){ 
			// With 2 warps, Factory gets 15 + 6 = 21 levels; a highest level of 22 switches it to
			// 10000.
			totalLevels = 15 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestFactoryLevel > totalLevels){ //DONE WITH ALL LEVELS, NO MORE ACCESSIBLE
				totalLevels = 10000;
			}
		}else if(level == FACTORY_SUBBOSS){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == FACTORY_SUBBOSS_2){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == MUSHROOM){ 
			totalLevels = 20 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestMushroomLevel > totalLevels){ //DONE WITH ALL LEVELS, NO MORE ACCESSIBLE
				totalLevels = 10000;
			}
		}else if(level == MUSHROOM_SUBBOSS){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == MUSHROOM_SUBBOSS_2){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == VOLCANO){
			totalLevels = 25 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestVolcanoLevel > totalLevels){ //DONE WITH ALL LEVELS, NO MORE ACCESSIBLE
				totalLevels = 10000;
			}
		}else if(level == VOLCANO_SUBBOSS){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == VOLCANO_SUBBOSS_2){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == DRAGON){ //dragon
			totalLevels = 50 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestDragonLevel > totalLevels){ 
				totalLevels = 10000; 
			}
		}else if(level == SPACE){ //space
			totalLevels = 50 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestSpaceLevel > totalLevels){ 
				totalLevels = 10000;
			}
		}else if(level == LAKE){ //lake
			totalLevels = 25 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestLakeLevel > totalLevels){ 
				totalLevels = 10000;
			}
		}else if(level == LAKE_SUBBOSS){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == LAKE_SUBBOSS_2){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == DW_BOSS){ 
			totalLevels = 1;
			sublevelsPerLevel = 1;
		}else if(level == CASTLE){ //castle
			totalLevels = 30 + DimensionLevelCountAddition();
			sublevelsPerLevel = 10;
			if(PrimaryData.highestCastleLevel > totalLevels){ 
				totalLevels = 10000;
			}
		}else if(level == ENDLESSDUNGEON){
			sublevelsPerLevel = 10;
			// The endless dungeon ignores warps and always uses 1,000,000 levels.
			totalLevels = 1000000;
		}
	}
	
	/// <summary>
	/// Each check is one past the area's level count from TotalLevels; with no warps Forest needs
	/// highest level 11.
	/// </summary>
	public static bool BossBeaten(int areanum){		
		// DRAGON and every sub-boss id fall to the default and return false; with 2 warps, Factory
		// needs a highest level of 16 + 6 = 22.
		switch(areanum){
			case FOREST2:
				return PrimaryData.highestForestLevel >= 11+DimensionLevelCountAddition();
			case GRAVEYARD:
				return PrimaryData.highestGraveyardLevel >= 11+DimensionLevelCountAddition();
			case FACTORY:
				return PrimaryData.highestFactoryLevel >= 16+DimensionLevelCountAddition();
			case MUSHROOM:
				return PrimaryData.highestMushroomLevel >= 21+DimensionLevelCountAddition();
			case VOLCANO:
				return PrimaryData.highestVolcanoLevel >= 26+DimensionLevelCountAddition();
			case LAKE:
				return PrimaryData.highestLakeLevel >= 26+DimensionLevelCountAddition();
			case SPACE:
				return PrimaryData.highestSpaceLevel >= 51+DimensionLevelCountAddition();
			case CASTLE:
				return PrimaryData.highestCastleLevel >= 31+DimensionLevelCountAddition(); 
			default:
				return false;
		}	
	}
	
	/// <summary>
	/// Requires a UI Image on this object; ids that match no branch keep the current sprite.
	/// </summary>
	private void SetLevel(){
		currentHighest = 1;
		//set level data backgrounds here
		if(level == FOREST2){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Forest2");
		}else if(level == FOREST_SUBBOSS){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Forest2");
		}else if(level == FOREST_SUBBOSS_2){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Forest2");
		}else if(level == GRAVEYARD){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Graveyard");
		}else if(level == GRAVEYARD_SUBBOSS){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Graveyard");
		}else if(level == GRAVEYARD_SUBBOSS_2){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Graveyard");
		}else if(level == FACTORY){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Cave2");
		}else if(level == FACTORY_SUBBOSS){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Cave2");
		}else if(level == FACTORY_SUBBOSS_2){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Cave2");
		}else if(level == MUSHROOM){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/MushroomBG");
		}else if(level == MUSHROOM_SUBBOSS){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/MushroomBG");
		}else if(level == MUSHROOM_SUBBOSS_2){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/MushroomBG");
		}else if(level == VOLCANO){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/volcano");
		}else if(level == VOLCANO_SUBBOSS){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/volcano");
		}else if(level == VOLCANO_SUBBOSS_2){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/volcano");
		}else if(level == DRAGON){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/dragon");
		}else if(level == LAKE || level == LAKE_SUBBOSS || level == LAKE_SUBBOSS_2){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/lake");
		}else if(level == CASTLE){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/Dungeon");
		}else if(level == SPACE || level == DW_BOSS){
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/SpaceBG");
		}else if(level == ENDLESSDUNGEON){ 
			gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/EDBackground");
		}
		
		// With the dragons timeline active, ids 1 to 9 (the forest, graveyard and factory areas
		// with their sub-bosses), the Magic Realm ids and the castle show the dragon background
		// instead, overriding the choice above.
		if(AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_DRAGONS)){
			if(level == 1 || level == 2 || level == 3 || level == 4 || level == 5 || level == 6 || level == 7 || level == 8 || level == 9 ||
			level == MUSHROOM || level == MUSHROOM_SUBBOSS || level == MUSHROOM_SUBBOSS_2 || level == CASTLE){
				gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LevelBackgrounds/dragon");
			}
		}
		
		// Level data is set last, from the level field stored by SetLevel(int).
		SetLevelData(level);
	}
		
	void Start () {
		
	}
	
	
	void Update () {
		
	}
}
