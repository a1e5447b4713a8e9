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
		[0] = new[]
		{
			("Canvas", new[] { "SceneScript", "TitleScript" }),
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
		["TavernPrefab"] = new[] { ("", new[] { "RecruitmentBuildingScript", "AdScript" }) },
		["TavernUpgradePrefab"] = new[] { ("", new[] { "TavernUpgradeScript" }) },
		["BuildingAnimationPrefab"] = new[] { ("", new[] { "BuildingSkipScript" }) },
		["ShopPrefab"] = new[] { ("", new[] { "ShopScript", "AdScript" }) },
		["BlacksmithPrefab"] = new[] { ("", new[] { "BlacksmithScript", "CloseButtonScript" }) },
		["JewelerPrefab"] = new[] { ("", new[] { "JewelerScript", "CloseButtonScript" }) },
		["EnchanterPrefab"] = new[] { ("", new[] { "EnchanterScript", "CloseButtonScript" }) },
		["AlchemistPrefab"] = new[] { ("", new[] { "AlchemistScript" }), ("ItemListPrefab", new[] { "ItemListScript" }) },
		["BuilderPrefab"] = new[] { ("", new[] { "BuilderScript", "CloseButtonScript" }) },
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
		["EndlessPrefab"] = new[] { ("", new[] { "EndlessDungeonScript" }) },
		["MapItems/MapPrefab"] = new[] { ("", new[] { "MapScript" }) },
		["travelingPrefab"] = new[] { ("", new[] { "TravelScript" }) },
		["EnemyPrefab"] = new[] { ("", new[] { "EnemyScript" }) },
		["ConsumableItemPrefab"] = new[] { ("", new[] { "ConsumableItemScript" }) },
		["DWPrefab"] = new[] { ("", new[] { "DWPrefabScript" }) },
		["StoragePrefab"] = new[]
		{
			("", new[] { "StorageScript" }),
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
		["GDPR"] = new[] { ("", new[] { "BasicFunctions" }) },
		["PetPanelPrefab"] = new[] { ("", new[] { "PetPanelScript" }) },
		["Characters/CharacterPanelPrefab"] = new[] { ("", new[] { "HeroPanelScript" }), ("Frame/ItemList", new[] { "ItemListScript" }) },
		["SkillGemCharacterPrefab"] = new[] { ("", new[] { "SkillGemCharacterPrefabScript" }) },
		["AchievementsPrefab"] = new[] { ("", new[] { "AchievementsScript" }) },
		["CollectionPrefab"] = new[] { ("", new[] { "CollectionData" }) },
		["NewAchievementsPrefab"] = new[] { ("", new[] { "AccoladesScript" }) },
		["SettingsPrefab"] = new[] { ("", new[] { "Settings" }) },
		["AdConfirmPrefab"] = new[] { ("", new[] { "AdScript", "AdConfirmScript" }) },
	};
}
