/*
 * Static lookup data that Host.BuildScene and Host.BuildPrefab read whenever the engine asks for a
 * scene or a prefab. Scenes is keyed by scene index, Prefabs by prefab name, and each gives object
 * paths with the script names that Host.Attach adds there in listed order. Inactive is applied
 * after the scripts are attached, keyed by the scene index as text or by the prefab name. A
 * scene's inactive path must start with a root that one of that scene's Scenes paths creates, and
 * it must contain a slash, because BuildScene looks it up as roots[first]/rest. A prefab's
 * inactive path is found directly below the prefab.
 */
using System.Collections.Generic;

/// <summary>
/// Which of the project's scripts sit on which objects, standing in for the scenes and prefabs that
/// are not shipped. Scripts are named by strings and resolved by reflection, so a line may name a
/// class that does not exist yet (it is skipped). A path names an object below the scene root or
/// the prefab ("" is the prefab itself); objects it passes through are created blank.
/// </summary>
public static class Tables
{
	/// <summary>Scene index (0 title, 1 town, 2 battle) -> object paths -> script type names.</summary>
	public static readonly Dictionary<int, (string path, string[] scripts)[]> Scenes = new Dictionary<int, (string, string[])[]>
	{
		// BuildScene splits each path at the first slash. The first part names a root that is made
		// once and reused, and the rest is found below it. Scene 0 therefore has two roots:
		// "Canvas", which gets SceneScript and then TitleScript, and "LocalizationManager".
		// "Canvas/Image/LanguageDropdown" becomes root Canvas plus Find("Image/LanguageDropdown")
		// and gets no scripts. Its name matters, though: Host.TypeInto treats an object whose name
		// contains "Dropdown" as a Dropdown when it has no InputField or Toggle.
		[0] = new[]
		{
			("Canvas", new[] { "SceneScript", "TitleScript" }),
			("Canvas/Image/LanguageDropdown", new string[0]),
			("LocalizationManager", new[] { "LocalizationManager" }),
		},
		[1] = new[]
		{
			("Canvas", new[] { "TownScript", "PrimaryData" }),
			("Canvas/Gold", new string[0]),
			("Canvas/Gems", new string[0]),
			("Canvas/TimeMana", new string[0]),
			("Canvas/Pumpkins", new string[0]),
			("Canvas/AscensionTokens", new string[0]),
			("Canvas/DimensionOrbs", new string[0]),
			("Canvas/Pet", new string[0]),
			("Canvas/SnowflakePanel", new string[0]),
			("Canvas/ScrollRect/Background/TowerIsland", new string[0]),
			("Canvas/Hero1", new string[0]), ("Canvas/Hero2", new string[0]), ("Canvas/Hero3", new string[0]), ("Canvas/Hero4", new string[0]),
		},
		[2] = new[]
		{
			("Canvas", new[] { "PrimaryData", "Level", "AdScript" }),
			("Canvas/ImageLevelPanel", new string[0]),
			("Canvas/Enemies", new string[0]),
			("Canvas/Hero1", new[] { "HeroScript" }), ("Canvas/Hero2", new[] { "HeroScript" }),
			("Canvas/Hero3", new[] { "HeroScript" }), ("Canvas/Hero4", new[] { "HeroScript" }),
		},
	};

	/// <summary>Prefab name as given to Resources.Load -> object paths in it -> script type names.</summary>
	public static readonly Dictionary<string, (string path, string[] scripts)[]> Prefabs = new Dictionary<string, (string, string[])[]>
	{
		// An entry's "" path puts its scripts on the prefab itself, and any other path is found
		// below it. Host.Click searches the pressed object and then each parent in turn, so a
		// script on the prefab root answers the buttons inside it, such as ClickClose on a panel's
		// close button. AdConfirmScript.AddPrefab calls GetComponent<AdScript>() on the new
		// prompt, so AdConfirmPrefab's root has to list AdScript. A name missing here gets no
		// scripts, because BuildPrefab falls back to an empty array.
		["TavernPrefab"] = new[] { ("", new[] { "RecruitmentBuildingScript", "AdScript" }) },
		["TavernUpgradePrefab"] = new[] { ("", new[] { "TavernUpgradeScript" }) },
		["BuildingAnimationPrefab"] = new[] { ("", new[] { "BuildingSkipScript" }) },
		["ShopPrefab"] = new[] { ("", new[] { "ShopScript", "AdScript" }) },
		["BlacksmithPrefab"] = new[] { ("", new[] { "BlacksmithScript", "CloseButtonScript" }) },
		["JewelerPrefab"] = new[] { ("", new[] { "JewelerScript", "CloseButtonScript" }) },
		["EnchanterPrefab"] = new[] { ("", new[] { "EnchanterScript", "CloseButtonScript" }) },
		["AlchemistPrefab"] = new[] { ("", new[] { "AlchemistScript" }), ("ItemListPrefab", new[] { "ItemListScript" }) },
		["BuilderPrefab"] = new[] { ("", new[] { "BuilderScript", "CloseButtonScript" }), ("SkipBuildToggle", new string[0]) },
		["StablePrefab"] = new[] { ("", new[] { "StableScript", "CloseButtonScript" }) },
		["HatcheryPrefab"] = new[] { ("", new[] { "HatcheryScript" }), ("ItemListPrefab", new[] { "ItemListScript" }) },
		["TrainingGroundsPrefab"] = new[] { ("", new[] { "TrainingScript" }) },
		["RebirthPrefab"] = new[] { ("", new[] { "TempleTimeScript" }) },
		["RebirthConfirmPrefab"] = new[] { ("", new[] { "RebirthScript", "CloseButtonScript" }) },
		["DimensionPrefab"] = new[] { ("", new[] { "DimensionalGateScript" }) },
		["DimensionConfirmPrefab"] = new[] { ("", new[] { "DimensionalGateScript" }) },
		["SeasonalShop"] = new[] { ("", new[] { "SeasonalShopScript", "CloseButtonScript" }) },
		["WinterShop"] = new[] { ("", new[] { "SeasonalShopScript", "CloseButtonScript" }) },
		["EasterShop"] = new[] { ("", new[] { "SeasonalShopScript", "CloseButtonScript" }) },
		["WizardPowerPrefab"] = new[] { ("", new[] { "WizardPowerPanelScript" }) },
		["EndlessPrefab"] = new[] { ("", new[] { "EndlessDungeonScript" }), ("ClaimDailyButton", new string[0]), ("ClaimWeeklyButton", new string[0]) },
		["MapItems/MapPrefab"] = new[] { ("", new[] { "MapScript" }) },
		["travelingPrefab"] = new[] { ("", new[] { "TravelScript" }) },
		["EnemyPrefab"] = new[] { ("", new[] { "EnemyScript" }) },
		["ConsumableItemPrefab"] = new[] { ("", new[] { "ConsumableItemScript" }) },
		["DWPrefab"] = new[] { ("", new[] { "DWPrefabScript" }) },
		["StoragePrefab"] = new[]
		{
			("", new[] { "StorageScript" }), ("InputField", new string[0]),
			("Frame/ItemList1", new[] { "ItemListScript" }), ("Frame/ItemList2", new[] { "ItemListScript" }),
			("Frame/ItemList3", new[] { "ItemListScript" }), ("Frame/ItemList4", new[] { "ItemListScript" }),
			("Frame/ItemList5", new[] { "ItemListScript" }), ("Frame/ItemList6", new[] { "ItemListScript" }),
			("Frame/ItemList7", new[] { "ItemListScript" }), ("Frame/ItemList8", new[] { "ItemListScript" }),
			("Frame/ItemList9", new[] { "ItemListScript" }),
		},
		["InventoryPrefab"] = new[] { ("", new[] { "InventoryScript" }), ("ItemList", new[] { "ItemListScript" }) },
		["EquipPopupPrefab"] = new[] { ("", new[] { "EquipPopupScript" }) },
		["GemConfirmPrefab"] = new[] { ("", new[] { "GemConfirmScript" }) },
		["SellConfirmPrefab"] = new[] { ("", new[] { "SellConfirmScript" }) },
		["ListItemPrefab"] = new[] { ("", new[] { "ListItemScript" }) },
		["StoryPrefab"] = new[] { ("", new[] { "StoryScript", "AdScript" }) },
		["NewStoryPrefab"] = new[] { ("", new[] { "StoryScript", "AdScript" }) },
		["CompleteRunPrefab"] = new[]
		{
			("", new[] { "CompleteRunScript", "AdScript" }),
			("ChestCommon/ItemListPrefab", new[] { "ItemListScript" }), ("ChestRare/ItemListPrefab", new[] { "ItemListScript" }),
			("ChestEpic/ItemListPrefab", new[] { "ItemListScript" }), ("ChestLegendary/ItemListPrefab", new[] { "ItemListScript" }),
		},
		["IdleTextPrefab"] = new[] { ("", new[] { "TextScript", "AdScript" }) },
		["SpeakerTextPrefab"] = new[] { ("", new[] { "TextScript" }) },
		["StaticTextPrefab"] = new[] { ("", new[] { "TextScript" }) },
		["ScrollTextPrefab"] = new[] { ("", new[] { "TextScript" }) },
		["TimeSyncPrefab"] = new[] { ("", new[] { "TextScript" }) },
		["RatingPrefab"] = new[] { ("", new[] { "TextScript" }) },
		["GDPR"] = new[] { ("", new[] { "BasicFunctions" }), ("Toggle", new string[0]) },
		["PetPanelPrefab"] = new[] { ("", new[] { "PetPanelScript" }) },
		["Characters/CharacterPanelPrefab"] = new[] { ("", new[] { "HeroPanelScript" }), ("Frame/ItemList", new[] { "ItemListScript" }) },
		["SkillGemCharacterPrefab"] = new[] { ("", new[] { "SkillGemCharacterPrefabScript" }) },
		["AchievementsPrefab"] = new[] { ("", new[] { "AchievementsScript" }) },
		["CollectionPrefab"] = new[] { ("", new[] { "CollectionData" }) },
		["NewAchievementsPrefab"] = new[] { ("", new[] { "AccoladesScript" }) },
		["SettingsPrefab"] = new[] { ("", new[] { "Settings" }), ("PromoCodeField", new string[0]) },
		["AdConfirmPrefab"] = new[] { ("", new[] { "AdScript", "AdConfirmScript" }) },
		["IAPStorePrefab"] = new[] { ("", new[] { "CloseButtonScript" }) },
		["AdTextPrefab"] = new[] { ("", new[] { "TextScript" }) },
	};

	/// <summary>
	/// Objects that the scene (its index as text) or the prefab keeps inactive until the code shows
	/// them: those the scripts only ever show (SetActive(true) on a condition, never hidden first).
	/// </summary>
	public static readonly Dictionary<string, string[]> Inactive = new Dictionary<string, string[]>
	{
		["MapItems/MapPrefab"] = new[]
		{
			"FactoryButton", "MushroomButton", "VolcanoButton", "LakeButton", "DragonButton", "SpaceButton",
			"Map/Mushroom", "Map/Cave", "Map/Volcano", "Map/Dragon",
			"ForestButton/GemBoss", "ForestButton/TimeBoss", "GraveyardButton/GemBoss", "GraveyardButton/TimeBoss",
			"FactoryButton/GemBoss", "FactoryButton/TimeBoss", "MushroomButton/GemBoss", "MushroomButton/TimeBoss",
			"VolcanoButton/GemBoss", "VolcanoButton/TimeBoss", "LakeButton/GemBoss", "LakeButton/TimeBoss",
			"AreaSelector", "AreaSelector/GemButton", "AreaSelector/TimeButton",
		},
		["AlchemistPrefab"] = new[] { "ItemListPrefab", "MixButton", "Dropdown", "TextMultiplier" },
		["1"] = new[]
		{
			"Canvas/ScrollRect/Background/WeaponShopButton", "Canvas/ScrollRect/Background/ArmorShopButton",
			"Canvas/ScrollRect/Background/ApothecaryButton", "Canvas/ScrollRect/Background/AccessoryShopButton",
			"Canvas/ScrollRect/Background/StableButton", "Canvas/ScrollRect/Background/BlacksmithButton",
			"Canvas/ScrollRect/Background/EnchanterButton", "Canvas/ScrollRect/Background/JewelerButton",
			"Canvas/ScrollRect/Background/ManasmithButton", "Canvas/ScrollRect/Background/AlchemistButton",
			"Canvas/ScrollRect/Background/TrainingGroundsButton", "Canvas/ScrollRect/Background/SeasonalShopButton",
			"Canvas/ScrollRect/Background/DTower", "Canvas/TimelineButton/TextDimension",
			"Canvas/AchievementsButton/Exclam", "Canvas/CollectionButton/Notice",
		},
		["EnchanterPrefab"] = new[] { "Picker/Dropdown", "Picker/Dropdown2", "Picker/Text", "Picker/Button", "GemText" },
		["HatcheryPrefab"] = new[] { "ItemListPrefab" },
		["ListItemPrefab"] = new[] { "InfoButton" },
		["EnemyPrefab"] = new[] { "TMGlowImage" },
		["CompleteRunPrefab"] = new[]
		{
			"CompleteRunButton/Text", "NextAreaButton", "ChestCommon", "ChestRare", "ChestEpic", "ChestLegendary",
			"Image (1)", "TextGems", "Image (2)", "TextTimeMana", "TextWizardPowerXP",
			"PRH1/LevelUpImage", "PRH1/TextLvlUp", "PRH2/LevelUpImage", "PRH2/TextLvlUp",
			"PRH3/LevelUpImage", "PRH3/TextLvlUp", "PRH4/LevelUpImage", "PRH4/TextLvlUp",
		},
		["PetPanelPrefab"] = new[]
		{
			"Frame/TraitPanel/txtTraitOne (1)", "Frame/TraitPanel/txtTraitOneDescription (1)",
			"Frame/TraitPanel/txtTraitOneStar (1)/Text", "Frame/TraitPanel/TraitOneStar (1)",
			"Frame/TraitPanel/txtTraitOne (2)", "Frame/TraitPanel/txtTraitOneDescription (2)",
			"Frame/TraitPanel/txtTraitOneStar (2)/Text", "Frame/TraitPanel/TraitOneStar (2)",
		},
		["StoragePrefab"] = new[] { "MultiSellCancelButton", "SelectAll", "MultiInventoryButton", "SelectByRarity", "PotionImage" },
		["StoryPrefab"] = new[]
		{
			"ButtonAlternateOption", "ButtonNormalOption", "ButtonAlternateOption2", "DropdownA", "DropdownB", "RefreshAd", "RefreshGem",
		},
	};
}
