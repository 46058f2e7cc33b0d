/*
 * Pushes game state into keyed data-binding values that UI elements read, and holds a few pieces
 * of runtime state of its own. Values come from DataProvider, the stackable service and callers,
 * and are then formatted (abbreviated numbers, colour tags, timers, state strings) and written
 * with SetValue under the string keys declared at the top. Shop lists are built by loading objects
 * under a root path and then writing per-index sub-keys such as ".state" and ".shopCost" under
 * that root, so the load has to happen before the sub-keys are set. Per-world gold rates, the
 * rewarded-video ladder and the last seen store item ids persist between calls. The instance is
 * reached through the lazily created static Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Scripts.Controllers;
using Game.Scripts.Controllers.UI.Panels;
using Game.Scripts.Utils;
using BrataRen.CityMerge;
using BrataRen.CityMerge.Data;
using BrataRen.CityMerge.MiniGames;
using BrataRen.CityMerge.Trackers;
using BrataRen.CityMerge.WorldArea;
using BrataRen.Framework.DataBinding.Core;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Pooling;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Binding context whose keys are the public and private string constants below; most setters pass
/// a WorldType along when the value differs per world.
/// </summary>
public class GameDataContext : Context
{
    /// <summary>
    /// Backing field for the DataProvider property; stays null until the first read of that
    /// property.
    /// </summary>
    private DataProvider _dataProvider;

    public GameDataContext(string id) : base(id)
    {
    }

    /// <summary>
    /// Experience bar fill, from 0 to 1, written per world by SetCurrPlayerExperience.
    /// </summary>
    public const string PLAYER_EXP_UI_KEY = "player.curr_experience";
    public const string PLAYER_EXP_TEXT_UI_KEY = "player.curr_exp.text";
    /// <summary>
    /// Written as the stored player level plus one, so the label shows the level being worked
    /// towards.
    /// </summary>
    public const string PLAYER_LEVEL_UI_KEY = "player.curr_level";
    public const string PLAYER_SOFT_CURR_KEY = "player.curr_soft_currency";
    public const string PLAYER_HARD_CURR_KEY = "player.curr_hard_currency";
    public const string PLAYER_LOCAL_NOTIFICATIONS_KEY = "player.local_notifications";

    /// <summary>
    /// Holds a comma-separated list of context paths, built by UpdateShopBuildingList.
    /// </summary>
    public const string SHOP_ITEM_LIST_KEY = "shop.items";
    /// <summary>
    /// Root path for purchasable buildings; each entry gets ".shopCost" and ".state" sub-keys by
    /// index.
    /// </summary>
    public const string SHOP_BUILDING_LIST_KEY = "shop.building_item";

    public const string DISCOVERED_BUILDING_IMAGE_KEY = "ui.popup.unlock.image";
    public const string DISCOVERED_BUILDING_TITLE_KEY = "ui.popup.unlock.title";

    public const string DISCOVERED_WINTER_CHEST_IMG = "ui.popup.winter_chest.state";

    public const string INFO_POPUP_TITLE_KEY = "ui.popup.info.title";
    public const string WARNING_POPUP_TITLE_KEY = "ui.popup.warning.title";
    public const string INFO_POPUP_DESCRIPTION_KEY = "ui.popup.info.description";
    public const string WARNING_POPUP_DESCRIPTION_KEY = "ui.popup.warning.description";
    public const string WARNING_POPUP_ACCEPT_KEY = "ui.popup.warning.accept";
    public const string INFO_DIAMOND_DESCRIPTION_KEY = "ui.popup.diamond.description";
    public const string INFO_POPUP_TITLE_IMAGE_KEY = "ui.popup.info.title.img";

    public const string ACCUMULATED_CURRENCY_POPUP_TITLE_KEY = "ui.popup.accumulated.title";
    public const string ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_KEY = "ui.popup.accumulated.description";

    public const string ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_DOUBLE_KEY = "ui.popup.accumulated.description.double";

    public const string ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_DOUBLE_AMOUNT_KEY =
        "ui.popup.accumulated.description.double.amount";


    public const string UI_WORLD_SUNSET = "ui.world.sunset";
    public const string UI_WORLD_MAIN = "ui.world.main";
    public const string UI_WORLD_WINTER = "ui.world.winter";

    public const string UI_INGAME_NOTIFICATION_SUNSET_FULL = "ui.ingame.notification.sunset.full";
    public const string UI_INGAME_NOTIFICATION_WINTER_FULL = "ui.ingame.notification.winter.full";
    public const string UI_INGAME_NOTIFICATION_SHOP_NEW = "ui.ingame.notification.shop.new";
    public const string UI_INGAME_SHOPBUTTON_ACTIVE = "ui.ingame.shopbutton.active";
    public const string UI_INGAME_REMOVEADS_ACTIVE = "ui.ingame.removeads.active";
    public const string UI_STARTERPACK_BUTTON_ACTIVE = "ui.starterpack.button.active";
    public const string UI_INGAME_NOTIFICATION_GREEENLAND_FULL = "ui.ingame.notification.greenland.full";
    public const string UI_INGAME_NOTIFICATION_NEW_ACHIEVEMENT = "ui.ingame.notification.achievement.new";
    public const string UI_INGAME_NOTIFICATION_NEW_WINTERCHEST = "ui.ingame.notification.winterchest.new";
    public const string SUNSET_BUTTON_ANIMATION = "ui.sunset.button.animation";
    public const string PRESTIGE_BUTTON_ANIMATION = "ui.prestige.button.animation";
    public const string WINTERCHEST_BUTTON_ANIMATION = "ui.winterchest.button.animation";
    public const string WINTER_BUTTON_ANIMATION = "ui.winter.button.animation";
    public const string AREA_TRANSITIONS = "ui.area.transitions";



    /// <summary>
    /// Holds one of "onecurrency" to "fivecurrency", chosen from the number of items left in the
    /// currency store.
    /// </summary>
    public const string SHOP_BACKGROUND = "shopBackground";

    public const string UI_SHOP_GREENLAND = "ui.shop.button.greenland";
    public const string UI_SHOP_SUNSET = "ui.shop.button.sunset";
    public const string UI_SHOP_WINTER = "ui.shop.button.winter";

    public const string UI_EVENTPOPUP_STATE = "ui.eventpopup.state";
    public const string UI_EVENTPOPUP_YOUGOT_STATE = "ui.eventpopup.yougot.state";

    // settings popup 
    public const string UI_SETTINGS_SOUND_IMAGE = "ui.settings.sound";
    public const string UI_SETTINGS_MUSIC_IMAGE = "ui.settings.music";
    public const string UI_SETTINGS_SOUND_TEXT = "ui.settings.soundtext";
    public const string UI_SETTINGS_MUSIC_TEXT = "ui.settings.musictext";

    /// <summary>
    /// Free-form state string passed in by SetTownSwitchState callers.
    /// </summary>
    public const string UI_TOWNSWITCH_STATE = "ui.townswitch.states";
    public const string UI_WINTER_CHEST_BONUS_STATE = "ui.winter_chest_bonus.states";
    public const string UI_WINTER_CHEST_BONUS_ACTIVE = "ui.winter_chest_bonus.active";
    public const string UI_WINTER_CHEST_ACTIVE = "ui.bottom.button.winter_chest.active";
    public const string UI_WINTER_CHEST_BADGE_COUNT = "ui.topbar.winter.badge.count";
    public const string UI_POPUP_REWARDED_ERROR_TEXT = "ui.popup.rewarded.error.text";

    //new winter chest popup
    public const string UI_NEW_WINTER_CHEST_POPUP_TITLE = "ui.popup.winterchest.chest_text";
    public const string UI_NEW_WINTER_CHEST_POPUP_BADGE_TEXT = "ui.popup.winterchest.new_chest_badge";
    public const string UI_NEW_WINTER_CHEST_POPUP_BADGE_STATE = "ui.popup.winterchest.new_chest_badge.state";
    public const string UI_NEW_WINTER_CHEST_POPUP_COIN_TEXT = "ui.popup.winterchest.new_chest_coin";
    public const string UI_NEW_WINTER_CHEST_POPUP_BUCKS_TEXT = "ui.popup.winterchest.new_chest_bucks";

    /// <summary>
    /// These four rewarded-button keys always receive the same value through
    /// SetRewardedButtonState.
    /// </summary>
    public const string UI_REWARDED_DOUBLE_OFFLINE_GAIN_BUTTON_STATE = "ui.doubleOfflineRewardedButton.state";
    public const string UI_REWARDED_DOUBLE_GOLD_PRODUCTION_BUTTON_STATE = "ui.doubleGoldProductionRewardedButton.state";
    public const string UI_REWARDED_MYSTERYBOX_RESPIN_BUTTON_STATE = "ui.mysteryBoxRewardedButton.state";
    public const string UI_REWARDED_FASTERCRATES_BUTTON_STATE = "ui.fasterCratesRewardedButton.state";

    public const string UI_WORLD_BUTTON_CHANGE = "ui.button.world.change";
    public const string UI_GREENLAND_WORLD_BUTTON_CHANGE = "ui.button.world.change.greenland";
    public const string UI_SUNSETLAND_WORLD_BUTTON_CHANGE = "ui.button.world.change.sunsetland";
    public const string UI_WINTER_WORLD_BUTTON_CHANGE = "ui.button.world.change.winter";

    public const string UI_SHOP_NOTIFICATION_NEW_ITEM = "ui.shop.notification.newitem";

// winter chest popup
    public const string UI_POPUP_BADGE_TEXT = "ui.popup.winter_chest.badge_text";

    public const string UI_POPUP_COIN_TEXT = "ui.popup.winter_chest.coin_text";

    public const string UI_POPUP_BUCKS_TEXT = "ui.popup.winter_chest.bucks_text";

    // other popups
    public const string UI_POPUP_PRESTIGE_BADGE_ID = "ui.popup.prestige.badgeId";
    public const string UI_POPUP_PRESTIGE_BADGE_INFO = "ui.popup.prestige.badgeInfo";
    public const string UI_POPUP_DOUBLEGOLD_FILL_STATE = "ui.doublegold.fill.state";
    /// <summary>
    /// Backing field for the GameConfig property, filled on first read.
    /// </summary>
    private GameConfig gameConfig;

    private DataProvider DataProvider
    {
        // Resolved lazily from the service locator on first use, then cached.
        get { return _dataProvider ?? (_dataProvider = ServiceLocator.Instance.GetService<DataProvider>()); }
    }

    #region shop variables

    /// <summary>
    /// Holds a rich-text string with a colour tag wrapping the abbreviated rate.
    /// </summary>
    public const string GOLD_PER_SEC = "ui.goldpersecond"; // string
    public const string GOLD_PER_SEC_TAG = "ui.goldpersecond.tag"; // third tag string

    public const string SHOP_NOTIFICATION = "ui.shop.notification"; // bool

    public const string MYSTERY_BOX_BUILDING_IMAGE = "ui.popup.mystery_box.image_new"; // Sprite

    public const string MYSTERY_BOX_BUILDING_NAME = "ui.popup.mystery_box.name"; // string

    public const string MYSTERY_BOX_RESPIN_PRICE = "ui.popup.mystery_box.cost"; // string

    public const string MYSTERY_BOX_REPLENISH_TIME = "ui.popup.mysteryBox.purchaseTime"; // string

    public const string MYSTERY_BOX_OPEN_TITLE = "ui.popup.mystery_box.open.title"; //string

    /// <summary>
    /// Written as-is by SetDropIncreaseCost; this class does no formatting of it.
    /// </summary>
    public const string DROP_INCREASE_COST = "ui.popup.shop.dropincrease.cost"; // string . Formatted price of item with $ in front

    /// <summary>
    /// Holds the comma-separated path list returned by LoadObjectListIntoContext for the currency
    /// store.
    /// </summary>
    public const string CURRENCY_STORE_LIST_KEY = "currShop.items";
    public const string CURRENCY_STORE_ITEM_LIST_KEY = "store.currency_item"; //context path
    public const string ACHIEVEMENTS_LIST_KEY = "achievements.items";
    public const string ACHIEVEMENTS_ITEM_LIST_KEY = "achievements_item";
    
    public const string DOUBLE_GOLD_PRODUCTION_ACTIVE = "ui.popup.doublegoldproduction.active";

    public const string DOUBLE_GOLD_PRODUCTION_TIME_TEXT =
        "ui.popup.doublegoldproduction.time.text"; //format: hh:mm:ss;

    public const string EVENT_REMAINING_TIME_TEXT = "ui.event.remaining.time.text";
    public const string EVENT_REMAINING_TIME_POPUP_TEXT = "ui.event.remaining.time.popup.text";
    public const string EVENT_REMAINING_TIME_ACTIVE = "ui.event.timer";

    /// <summary>
    /// 28800 seconds is the divisor in UpdateRemainingTimeContext, so 14400 seconds remaining gives
    /// a fill of 0.5.
    /// </summary>
    public const string DOUBLE_GOLD_PRODUCTION_TIME_FIll =
        "ui.popup.doublegoldproduction.time.fill"; // float value. from 1-0. 8hrs => 28800 secs.

    public const string DOUBLE_GOLD_PRODUCTION_COLOR = "ui.main.doublegoldproduction.color"; //color green 1 or red -1
    public const string DOUBLE_GOLD_PRODUCTION_COLOR_DROP = "ui.main.doublegoldproduction.color.drop"; //color green 1 or red -1
    public const string TOPBAR_POSITION = "topbar.position";
    public const string TOPBAR_BADGE_STATE = "ui.topbar.winter.badge.state"; //badge for topbar
    public const string TOPBAR_PRESTIGE_BADGE_STATE = "ui.topbar.prestige.badge.state"; //badge for topbar prestige
    public const string TOPBAR_PRESTIGE_BADGE_ID = "ui.topbar.prestige.badgeId"; //badge id for topbar prestige
    public const string WINTER_CHEST_POPUP_BIG_IMAGE = "ui.popup.winter_chest.big_img"; //image for winter chest popup
    public const string WINTER_CHEST_POPUP_BOTTOM_BADGE = "ui.popup.winter_chest.bottom_ribbon.chest"; //winter chest state
    public const string WINTER_CHEST_BAR_BRONZE_TEXT = "ui.popup.winter_chest.bronze_target"; //winter chest bar text
    public const string WINTER_CHEST_BAR_SILVER_TEXT = "ui.popup.winter_chest.silver_target"; //winter chest bar text
    public const string WINTER_CHEST_BAR_GOLD_TEXT = "ui.popup.winter_chest.gold_target"; //winter chest bar text
    public const string SUNSET_CRATE_TIMER_REWARDED_BUTTON_ACTIVE = "ui.sunset.cratetimerrewarded.button.active"; //crate timer rewarded bg active
    public const string WINTER_CRATE_TIMER_REWARDED_BUTTON_ACTIVE = "ui.winter.cratetimerrewarded.button.active"; //crate timer rewarded bg active
    public const string SUNSET_TOPBAR_POSITION = "topbar.sunset.position";
    public const string WINTER_TOPBAR_POSITION = "topbar.winter.position";
    public const string SUNSET_CRATE_TIMER_BUTTON_COLOR = "ui.sunset.cratetimer.button.color"; //color green 1 or red -1
    public const string WINTER_CRATE_TIMER_BUTTON_COLOR = "ui.winter.cratetimer.button.color"; //color green 1 or red -1
    public const string SUNSET_CRATE_TIMER_BUTTON_COLOR_DROP = "ui.sunset.cratetimer.button.color.drop"; //color green 1 or red -1
    public const string WINTER_CRATE_TIMER_BUTTON_COLOR_DROP = "ui.winter.cratetimer.button.color.drop"; //color green 1 or red -1
    public const string SUNSET_CRATE_TIMER = "ui.sunset.cratetimer.timer"; //string mm:ss
    public const string STARTERPACK_REMAINING_TIME = "ui.starterpack.remaining.time.text"; //string mm:ss
    public const string WINTER_CRATE_TIMER = "ui.winter.cratetimer.timer"; //string mm:ss
    public const string SUNSET_CRATE_TIMER_ACTIVE = "ui.sunset.cratetimer.timer.active"; //timer active
    public const string WINTER_CRATE_TIMER_ACTIVE = "ui.winter.cratetimer.timer.active"; //timer active
    public const string SUNSET_FASTERCRATE_SLOW_TIME = "ui.fastercrates.slow"; //slow crate time
    public const string SUNSET_FASTERCRATE_FAST_TIME = "ui.fastercrates.fast"; // fast crate time
    public const string SUNSET_FASTERCRATE_2XICON_ACTIVE = "ui.fastercrates.2xicon.active";

    public const string REMOVEADS_TEXT_ACTIVE = "removeads.text.active"; // for text

    public const string PRESTIGE_BUTTON_ACTIVE = "ui.button.world.prestige"; // Status
    public const string PRESTIGE_INFO_TEXT =
        "ui.popup.prestige.infotext"; // Info text, shows how long its been since you've prestiged [00.00]
    public const string STARTERPACK_BUTTON_IMAGE_STATE = "ui.game.starterpack.button.items.image.state";
    public const string STARTERPACK_POPUP_TITLE_TEXT = "ui.starterpack.popup.title";
    public const string STARTERPACK_POPUP_ITEM_STATE = "ui.starterpack.item.state";
    public const string STARTERPACK_POPUP_ITEM_COINSBUCKS_STATE = "ui.starterpack.coinsbucks.state";
    public const string STARTERPACK_POPUP_ITEM_COINS_DESCRIPTION_TEXT = "ui.starterpack.coins.item.description";
    public const string STARTERPACK_POPUP_ITEM_COINSBUCKS_DESCRIPTION_TEXT = "ui.starterpack.coinsbucks.item.description";

    /// <summary>
    /// These two image keys are declared here but nothing in this class writes them.
    /// </summary>
    private const string SHOP_ITEM_IMAGE_COIN = "ui.popup.shop.item.currency.img.coin";
    private const string SHOP_ITEM_IMAGE_MONEY = "ui.popup.shop.item.currency.img.money";

    #endregion

    #region game data state

    /// <summary>
    /// Ids of currency store items seen on the previous UpdateShopNotification call; compared
    /// against the next list to detect new items.
    /// </summary>
    private List<string> _storeItems;

    /// <summary>
    /// Created empty on first read, so callers never see null.
    /// </summary>
    public List<string> StoreItems
    {
        get { return _storeItems ?? (_storeItems = new List<string>()); }
    }

    #endregion

    /// <summary>
    /// Subscribes OnTimeUpdate to the stackable service's time event; each call adds another
    /// handler, so two calls make every tick update the timer twice.
    /// </summary>
    public void ListenUpdateEvent()
    {
        CityMergeServices.GetStackableService().OnTimeUpdate += OnTimeUpdate;
    }

    /// <summary>
    /// Forwards each tick of remaining double-production time, in seconds, for the given world.
    /// </summary>
    private void OnTimeUpdate(int remainingTime, WorldType worldType)
    {
        UpdateRemainingTimeContext(remainingTime, worldType);
    }


    #region shop data

    /// <summary>
    /// Fills all four mystery box popup keys at once; the strings are stored exactly as given.
    /// </summary>
    public void SetMysteryBoxPanel(Sprite sprite, string buildingName, string price, string title)
    {
        SetValue(MYSTERY_BOX_BUILDING_IMAGE, sprite);
        SetValue(MYSTERY_BOX_BUILDING_NAME, buildingName);
        SetValue(MYSTERY_BOX_RESPIN_PRICE, price);
        SetValue(MYSTERY_BOX_OPEN_TITLE, title);
    }

    public void SetDropIncreaseCost(string formattedCost)
    {
        SetValue(DROP_INCREASE_COST, formattedCost);
    }

    public void SetShopNotification(bool active)
    {
        SetValue(SHOP_NOTIFICATION, active);
    }

    #endregion

    /// <summary>
    /// Loaded from "Data/gameConfig" on first access and cached in gameConfig afterwards.
    /// </summary>
    private GameConfig GameConfig
    {
        get { return gameConfig ?? (gameConfig = DataProvider.GetSingleData<GameConfig>("Data/gameConfig")); }
    }

    /// <summary>
    /// Normalises experience within the current level band. For example, if level 3 needs 100 exp,
    /// level 4 needs 250 and exp is 160, the fill is (160 - 100) / (250 - 100) = 0.4 and the text
    /// is "60/150".
    /// </summary>
    public void SetCurrPlayerExperience(int exp, WorldType worldType)
    {
        // At max level the bar is pinned full and labelled "max" instead, because there is no next
        // threshold to measure against.
        if (!DataProvider.HasReachedMaxLevel(worldType))
        {
            var playerLevel = DataProvider.GetPlayerLevel(worldType);
            // Threshold of the next level; the band width is this minus the current level's
            // threshold.
            int expToNextLevel = DataProvider.GetExperienceRequired(playerLevel + 1, worldType);
            int expRequiredForLevel = DataProvider.GetExperienceRequired(playerLevel, worldType);
            float expNormalised = (exp - expRequiredForLevel) / ((float) expToNextLevel - expRequiredForLevel);

            SetValue(PLAYER_EXP_UI_KEY, expNormalised, worldType);
            SetValue(PLAYER_LEVEL_UI_KEY, playerLevel + 1, worldType);
            // Shop and remove-ads visibility depend on level, so they are refreshed whenever
            // experience changes below max level.
            UpdateShopButton();
            UpdateRemoveAdsButton();
            SetValue(PLAYER_EXP_TEXT_UI_KEY, $"{exp - expRequiredForLevel:F0}/{expToNextLevel - expRequiredForLevel:F0}", worldType);
        }
        else
        {
            // Fill of 1 draws a full bar; the level label still shows the stored level plus one.
            SetValue(PLAYER_EXP_UI_KEY, 1, worldType);
            SetValue(PLAYER_LEVEL_UI_KEY, DataProvider.GetPlayerLevel(worldType) + 1, worldType);
            SetValue(PLAYER_EXP_TEXT_UI_KEY, "max", worldType);
        }
    }

    /// <summary>
    /// Returns the last rate stored by SetGoldPerSec for that world, or 0 if none has been stored
    /// yet.
    /// </summary>
    public double GetCurrentGoldPerSecond(WorldType worldType)
    {
        return _currGoldPerSecond[(int)worldType];
    }

    /// <summary>
    /// Reports the full stored rate while the world's stackable remaining time is positive, and
    /// half of it otherwise; a stored 40 per second gives 40 with time left and 20 without.
    /// </summary>
    public double GetNoGoldPerSecond(WorldType worldType)
    {
        float remainingTime = CityMergeServices.GetStackableService().RemainingTime[(int)worldType];
        if (remainingTime > 0)
        {
            return _currGoldPerSecond[(int)worldType];
        }

        return _currGoldPerSecond[(int)worldType] / 2;
    }

    /// <summary>
    /// Stores the raw rate for the world, then writes a display string and a "/sec" tag that share
    /// one colour.
    /// </summary>
    public void SetGoldPerSec(double goldpersec, WorldType worldType)
    {
        double goldVal = goldpersec;
        // Stored before formatting so GetCurrentGoldPerSecond and GetNoGoldPerSecond see the
        // unabbreviated number.
        _currGoldPerSecond[(int)worldType] = goldpersec;
        // The helper returns a suffix and may rewrite goldVal through the ref parameter; goldVal
        // is then the number that gets printed.
        string abbreviation = Utils.GetFormattedValue(goldpersec, ref goldVal);
        // Values still at 1000 or more after abbreviation use the F2 pattern; smaller ones use the
        // plain pattern.
        var format = goldVal >=1000 ? "{0:F2}{1}" : "{0}{1}";
        // Picks the first colour when gold production is enabled for this world and the second
        // otherwise; the same colour goes on the tag line.
        string perSecondColor = CityMergeServices.GetStackableService().EnableGoldProduction[(int) worldType]
            ? "#03ca2e"
            : "#ffffff";
        // goldVal is already turned into a string with "#.##" before string.Format runs, so the F2
        // part of the pattern has no effect on it.
        var valueWithColor = $"<color={perSecondColor}>{string.Format(format, goldVal.ToString("#.##"), abbreviation)}</color>";

        
        SetValue(GOLD_PER_SEC, valueWithColor, worldType);
        SetValue(GOLD_PER_SEC_TAG, $"<color={perSecondColor}>/sec</color>", worldType);
    }

    public void SetCurrPlayerSoftCurrency(double currency, WorldType worldType)
    {
        // val starts as the raw amount and may be replaced by the abbreviation helper before it is
        // printed.
        double val = currency;
        string abbreviation = Utils.GetFormattedValue(currency, ref val);
        
        // The "#.##" custom format prints nothing for zero, so zero is handled on its own to show
        // "0" rather than an empty string.
        SetValue(PLAYER_SOFT_CURR_KEY, (val == 0 ? 0.ToString() : val.ToString("#.##")) + abbreviation, worldType);
    }

    public void SetCurrPlayerHardCurrency(double amount)
    {
        double val = amount;
        string abbreviation = Utils.GetFormattedValue(amount, ref val);
        // Hard currency is written under WorldType.First only, so every world shows that single
        // value.
        SetValue(PLAYER_HARD_CURR_KEY, (val == 0 ? 0.ToString() : val.ToString("#.##")) + abbreviation, WorldType.First);
    }

    /// <summary>
    /// Reads the stored currency for a world from the default player data, not from the context
    /// value.
    /// </summary>
    public double GetCurrPlayerSoftCurrency(WorldType worldType)
    {
        var playerDataContext =
            DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");
        return playerDataContext.NewWorldData[(int) worldType].Currency;
    }
    
    /// <summary>
    /// Adds to the stored currency only to compute a display value; the sum is formatted and shown,
    /// but never written back to the player data here.
    /// </summary>
    public void AddSoftCurrency(double amount, WorldType worldType)
    {
        var currencyInContext = GetCurrPlayerSoftCurrency(worldType);
        currencyInContext += amount;
        
        SetCurrPlayerSoftCurrency(currencyInContext, worldType);
    }
    
    public void SetSFXEnabled(bool enabled)
    {
        SetValue("game.sfx", enabled);
    }

    public void SetBGEnabled(bool enabled)
    {
        SetValue("game.bg", enabled);
    }

    public void SetWinterChestBonusButton(bool value)
    {
        SetValue(UI_WINTER_CHEST_BONUS_ACTIVE, value);
    }

    /// <summary>
    /// Writes currTime divided by maxWaitTime; with float division a zero maxWaitTime gives
    /// infinity or NaN rather than throwing.
    /// </summary>
    public void SetSpawnCrateTimeNormalised(float currTime, float maxWaitTime)
    {
        SetValue("spawn.cratetime", currTime / maxWaitTime);
    }

    /// <summary>
    /// Shows the seconds in the second colour while faster crates are active and in the first
    /// colour otherwise.
    /// </summary>
    public void SetSpawnCrateTime(int currTime, bool fasterCratesActive)
    {
        string color = "#E58228FF";
        if (fasterCratesActive)
        {
            color = "#38B269FF";
        }

        SetValue("spawn.crateTimer", $"<color={color}>{currTime}</color>");
    }

    public void SetHasHitMaxCrates(bool maxCrates)
    {
        SetValue("maxCrates", maxCrates);
    }


    /// <summary>
    /// Refreshes BuildingType values 0 through 5 in order; any value past 5 is not covered by this
    /// loop.
    /// </summary>
    public void UpdateAllShopDataForAllBuildingTypes()
    {
        for (int i = 0; i < 6; i++)
        {
            UpdateAllShopDataForBuildingType((BuildingType) i);
        }
        
    }

    /// <summary>
    /// The list step loads the objects under shop.building_item before cost and state are written
    /// to per-index sub-keys of the same paths, so this order has to stay.
    /// </summary>
    public void UpdateAllShopDataForBuildingType(BuildingType type)
    {
        UpdateShopBuildingList(type);
        UpdateBuildingCostsForShop(type);
        SetItemsAvailableInShop(type);
    }

    public void SetShopItemList(string list)
    {
        GGLogger.GetLogWriter("Global").Info("Updating shop list with list: " + list);
        SetValue(SHOP_ITEM_LIST_KEY, list);
    }

    /// <summary>
    /// Loads every purchasable building of the type into the context, then publishes only the paths
    /// that are not hidden by the player's better-crate tier.
    /// </summary>
    public void UpdateShopBuildingList(BuildingType type)
    {
        var purchasableBuildings = DataProvider.GetAllPurchasableBuildingsOfType(type);


        // With an empty list nothing is loaded; an empty string is still sent to SetShopItemList
        // further down.
        if (purchasableBuildings.Count > 0)
        {
            LoadObjectsIntoContext(SHOP_BUILDING_LIST_KEY, purchasableBuildings.ConvertAll(item => (object) item).ToArray());
        }

        var betterCrateType = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData").BetterCrateType;

        var list = "";
        // Tiers three to six hide the first one to four entries. For example, TierFour with four
        // buildings publishes "shop.building_item.2,shop.building_item.3".
        for (int i = 0; i < purchasableBuildings.Count; ++i)
        {
            if (betterCrateType == BetterCrateType.TierThree && i < 1)
            {
                continue;
            }

            if (betterCrateType == BetterCrateType.TierFour && i < 2)
            {
                continue;
            }

            if (betterCrateType == BetterCrateType.TierFive && i < 3)
            {
                continue;
            }

            if (betterCrateType == BetterCrateType.TierSix && i < 4)
            {
                continue;
            }

            list += SHOP_BUILDING_LIST_KEY + "." + i;
            // The comma depends only on the position in the full list, so skipped entries never
            // leave a trailing comma after the last item.
            if (i < purchasableBuildings.Count - 1)
            {
                list += ",";
            }
        }
        
        SetShopItemList(list);
    }

    /// <summary>
    /// Writes an abbreviated cost for every building whose price is above zero; those at zero or
    /// below keep whatever cost they had before.
    /// </summary>
    public void UpdateBuildingCostsForShop(BuildingType type)
    {
        var purchasable = DataProvider.GetAllPurchasableBuildingsOfType(type);
        if (purchasable.Count > 0)
        {
            // i counts every building, including skipped ones, so the cost index matches the index
            // used when the list was loaded.
            int i = 0;
            foreach (BuildingVO building in purchasable)
            {
                float priceofBuilding = DataProvider.GetPurchaseCostOfBuildingId(building.id);
                if (priceofBuilding > 0)
                {
                    double shopCost = priceofBuilding;
                    // The price is a float that is widened to double, and the helper may rescale
                    // shopCost while returning the suffix.
                    string abbreviation = Utils.GetFormattedValue(priceofBuilding, ref shopCost);
                    
                    SetValue(SHOP_BUILDING_LIST_KEY + "." + i + ".shopCost",
                        shopCost.ToString("#.##") + abbreviation);
                }

                i++;
            }
        }
    }

    /// <summary>
    /// Sets each building's ".state" to "purchasable", "unlockedNotPurchasable" or "locked", lets
    /// one chosen building be switched to a rewarded-video state, and returns how many buildings
    /// were chosen.
    /// </summary>
    public int SetItemsAvailableInShop(BuildingType type)
    {
        var choosenBuildings = new List<GGTuple<int, BuildingVO>>();

        var purchasable = DataProvider.GetAllPurchasableBuildingsOfType(type);

        for (int i = 0; i < purchasable.Count; i++)
        {
            var building = purchasable[i];
            float priceofBuilding = DataProvider.GetPurchaseCostOfBuildingId(building.id);
            bool hasMetPurchaseConditions = DataProvider.HasMetPurchaseConditionForBuildingId(building.id);
            // A building is chosen only when its conditions are met, its price is positive and it
            // is unlocked; otherwise it is locked even if the player could afford it.
            if (hasMetPurchaseConditions && priceofBuilding > 0 && DataProvider.IsBuildingUnlocked(building.id))
            {
                // Affordability is checked against the active world's soft currency, whatever
                // world the building type belongs to.
                SetValue(SHOP_BUILDING_LIST_KEY + "." + i + ".state",
                    priceofBuilding <=
                    DataProvider.GetPlayerSoftCurrency(World.ActiveWorld)
                        ? "purchasable"
                        : "unlockedNotPurchasable");

                // Keeps the original list index with each building so UnlockRewardedVideos can
                // address the matching context key.
                choosenBuildings.Add(new GGTuple<int, BuildingVO>(i, building));
            }
            else
            {
                SetValue(SHOP_BUILDING_LIST_KEY + "." + i + ".state", "locked");
            }
        }

        // Runs after the states are written, so its "unlockedRewardedVideo" value replaces the
        // state just set for one building.
        UnlockRewardedVideos(choosenBuildings);
        return choosenBuildings.Count;
    }

    /// <summary>
    /// Uses the same filter as SetItemsAvailableInShop but for an explicit world, writes nothing to
    /// the context, and returns the matching buildings.
    /// </summary>
    public List<BuildingVO> GetPurchasableBuildingsCount(BuildingType type, WorldType worldType)
    {
        var choosenBuildings = new List<BuildingVO>();

        var purchasable = DataProvider.GetAllPurchasableBuildingsOfType(type, worldType);

        foreach (var building in purchasable)
        {
            float priceofBuilding = DataProvider.GetPurchaseCostOfBuildingId(building.id);
            bool hasMetPurchaseConditions = DataProvider.HasMetPurchaseConditionForBuildingId(building.id);
            if (hasMetPurchaseConditions && priceofBuilding > 0 && DataProvider.IsBuildingUnlocked(building.id))
            {
                choosenBuildings.Add(building);
            }
        }

        return choosenBuildings;
    }

    /// <summary>
    /// Needs more than two chosen buildings, and a rewarded state other than CoolDown, before it
    /// changes anything.
    /// </summary>
    private void UnlockRewardedVideos(List<GGTuple<int, BuildingVO>> choosenBuildings)
    {
        if (choosenBuildings.Count > 2)
        {
            var rewardState = CheckAndGetPlayerRewardedState();

            if (rewardState != PlayerRewardedVideoState.CoolDown)
            {
                if (choosenBuildings.Count > 0)
                {
                    int count = choosenBuildings.Count;
                    // Counts back from the most recent chosen building by the state's integer
                    // value, clamped at 0. With five chosen buildings, a state whose value is 1
                    // selects index 3.
                    int index = count - (int) rewardState - 1;
                    if (index < 0)
                    {
                        index = 0;
                    }

                    // Item1 holds the index in the full purchasable list, which is the index the
                    // state key uses, not the position among chosen buildings.
                    int item = choosenBuildings[index].Item1;
                    SetValue(SHOP_BUILDING_LIST_KEY + "." + item + ".state", "unlockedRewardedVideo");
                }
            }
        }
    }

    /// <summary>
    /// Maps the stored ladder index to a state through _rewardedVideoStates, and resets the index
    /// to 0 once the stored expiry time has passed.
    /// </summary>
    private PlayerRewardedVideoState CheckAndGetPlayerRewardedState()
    {
        var playerD = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");
        int currWorldRewardedVideoRewardsState =
            playerD.NewWorldData[(int) World.ActiveWorld].RewardedState;
        var playerRewardedState = _rewardedVideoStates[currWorldRewardedVideoRewardsState];
        DateTime currtime = DateTime.UtcNow;
        long rewardedTime = DataProvider
            .GetSingleData<PlayerData>("Data/defaultPlayerData").NewWorldData[
                (int) World.ActiveWorld].RewardedVideoTime;
        // The stored value is UTC ticks; a difference of zero or less means the window set by
        // NextPlayerRewardedState has run out.
        if (new DateTime(rewardedTime).Subtract(currtime).TotalSeconds <= 0)
        {
            playerRewardedState = _rewardedVideoStates[0];
            
            currWorldRewardedVideoRewardsState = 0;
            
            // Writes the reset back to player data, so later reads of RewardedState also see 0.
            playerD.NewWorldData[(int) World.ActiveWorld].RewardedState = currWorldRewardedVideoRewardsState;

        }

        return playerRewardedState;
    }

    private int GetPlayerRewardedState()
    {
        var playerD = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");
        return playerD.NewWorldData[(int) World.ActiveWorld].RewardedState;
    }
    /// <summary>
    /// Advances the per-world ladder index by one unless the current state is CoolDown, then
    /// restarts the expiry window at now plus RewardedVideoCoolDown hours in every case.
    /// </summary>
    public void NextPlayerRewardedState()
    {
        
        int currWorldRewardedVideoRewardsState =
            DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData").NewWorldData[
                (int) World.ActiveWorld].RewardedState;

        var playerRewardedState = _rewardedVideoStates[currWorldRewardedVideoRewardsState];
        // Index 4 maps to CoolDown and is never advanced, so the index stays within the five
        // entries of _rewardedVideoStates.
        if (playerRewardedState != PlayerRewardedVideoState.CoolDown)
        {
            currWorldRewardedVideoRewardsState += 1;
            
            DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData")
                .NewWorldData[(int) World.ActiveWorld].RewardedState =
                currWorldRewardedVideoRewardsState;
        }

        DateTime currtime = DateTime.UtcNow;
        // Each call pushes the expiry eight hours past the latest call, so the ladder only resets
        // eight hours after the last rewarded video.
        currtime = currtime.AddHours(RewardedVideoCoolDown);
        DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData").NewWorldData[
                (int) World.ActiveWorld].RewardedVideoTime =
            currtime.Ticks;
    }

    public void UpdateMisteryBoxReplenishTime(string text)
    {
        SetValue(MYSTERY_BOX_REPLENISH_TIME, text);
    }

    /// <summary>
    /// Sets "shop.has" plus the type name to true as soon as one unlocked building with a positive
    /// price is affordable; this method never sets it back to false.
    /// </summary>
    public void RefreshShopTabState(BuildingType type)
    {
        var playerSoftCurrencay = DataProvider.GetPlayerSoftCurrency(World.ActiveWorld);
        var purchasable = DataProvider.GetAllPurchasableBuildingsOfType(type);
        if (purchasable.Count > 0)
        {
            foreach (BuildingVO building in purchasable)
            {
                float priceofBuilding = DataProvider.GetPurchaseCostOfBuildingId(building.id);

                bool isBuildingUnlocked = DataProvider.IsBuildingUnlocked(building.id);
                if (priceofBuilding > 0 && priceofBuilding <= playerSoftCurrencay
                                        && isBuildingUnlocked)
                {
                    SetValue("shop.has" + type.ToString(), true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Loads the objects under rootPath and returns their paths joined by commas. For three objects
    /// under "store.currency_item" it returns
    /// "store.currency_item.0,store.currency_item.1,store.currency_item.2".
    /// </summary>
    public string LoadObjectListIntoContext(List<object> objects, string rootPath)
    {
        // An empty list loads nothing and returns an empty string; callers check for that before
        // publishing.
        if (objects.Count <= 0)
            return string.Empty;

        LoadObjectsIntoContext(rootPath, objects.ToArray());

        string arrayPath = string.Empty;

        for (int i = 0; i < objects.Count; i++)
        {
            arrayPath += rootPath + "." + i;
            if (i < objects.Count - 1)
            {
                arrayPath += ",";
            }
        }

        return arrayPath;
    }


    public void SetLocalNotificationsEnabled(bool enabled)
    {
        SetValue(PLAYER_LOCAL_NOTIFICATIONS_KEY, enabled);
    }


    #region old Item List Management

    /// <summary>
    /// Builds the currency store from the items in "Data/shop_data" marked for the store: marks
    /// permanent upgrades as purchased, removes items by level and tier, loads the rest and
    /// publishes states, notification and background.
    /// </summary>
    public void UpdateCurrencyStoreList()
    {
        var storeList = DataProvider.GetSingleData<StoreData>("Data/shop_data");
        var items = storeList.root.FindAll(o => o.includeInStore);
        UpdateRemoveAdsText();
        
        foreach (var item in items)
        {
            // Only in-app purchase items get a formatted amount and a purchased flag; other items
            // stay in the list unchanged.
            if(!item.isIAP)
                continue;

            // this is temporary as we don't wanna add new crap to context just yet
            item.amountFormatted = item.amount + "";

            // Each permanent upgrade id maps to its own purchase check; any other id keeps its
            // existing isPurchased value.
            switch (item.id)
            {
                case "permanent_crate_2x":
                    item.isPurchased = DataProvider.HasPurchasedDropIncrease();
                    break;
                case "permanent_mystery_chance":
                    item.isPurchased = DataProvider.HasPurchasedMoreMystery();
                    break;
                case "permanent_crate_tier2":
                    item.isPurchased = DataProvider.HasPurchasedTierTwoBetterCratesIncrease();
                    break;
                case "permanent_crate_tier3":
                    item.isPurchased = DataProvider.HasPurchasedTierThreeBetterCratesIncrease();
                    break;
                case "permanent_crate_tier4":
                    item.isPurchased = DataProvider.HasPurchasedTierFourBetterCratesIncrease();
                    break;
                case "permanent_crate_tier5":
                    item.isPurchased = DataProvider.HasPurchasedTierFiveBetterCratesIncrease();
                    break;
                case "permanent_crate_tier6":
                    item.isPurchased = DataProvider.HasPurchasedTierSixBetterCratesIncrease();
                    break;
            }
        }

        //remove stuff according to player level and upgrade stuff 
        if (DataProvider.GetRealPlayerLevel(WorldType.First) < 7)
        {
            // These removals go by position and rely on the order of the items in the store data;
            // higher indices are removed first so the lower ones still point at the same items.
            if (DataProvider.HasPurchasedTierTwoBetterCratesIncrease())
            {
                // List.RemoveAt throws ArgumentOutOfRangeException when the index is past the end,
                // so this branch needs at least three items.
                items.RemoveAt(2);
            }

            items.RemoveAt(1);
            items.RemoveAt(0);
        }
        else
        {
            if (DataProvider.GetRealPlayerLevel(WorldType.First) < 8)
            {
                if (DataProvider.HasPurchasedTierTwoBetterCratesIncrease())
                {
                    items.RemoveAt(2);
                }

                if (DataProvider.HasPurchasedMoreMystery())
                {
                    items.RemoveAt(1);
                }

                items.RemoveAt(0);
            }
            else
            {
                // From level 8 items are matched by id, and the loop runs backwards so removing
                // one does not shift the items still to be checked.
                for (var i = items.Count - 1; i >= 0; i--)
                {
                    var item = items[i];
                    if (item.id == "permanent_mystery_chance" && DataProvider.HasPurchasedMoreMystery())
                    {
                        items.RemoveAt(i);
                    }
                    else if (item.id == "permanent_crate_2x" && DataProvider.HasPurchasedDropIncrease())
                    {
                        items.RemoveAt(i);
                    }
                }
            }
        }

        // Above level 4, the only crate-tier item kept is the tier after the player's current one;
        // at TierSix every tier item is removed.
        if (DataProvider.GetRealPlayerLevel(WorldType.First) > 4)
        {
            var betterCrateType = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData")
                .BetterCrateType;


            for (var i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                if (item.id.Contains("permanent_crate_tier"))
                {
                    switch (betterCrateType)
                    {
                        case BetterCrateType.Normal:
                        case BetterCrateType.TierOne:
                            if (item.id != "permanent_crate_tier2")
                            {
                                items.RemoveAt(i);
                            }
                            break;
                        case BetterCrateType.TierTwo:
                            if (item.id != "permanent_crate_tier3")
                            {
                                items.RemoveAt(i);
                            }
                            break;                        
                        case BetterCrateType.TierThree:
                            if (item.id != "permanent_crate_tier4")
                            {
                                items.RemoveAt(i);
                            }
                            break;
                        case BetterCrateType.TierFour:
                            if (item.id != "permanent_crate_tier5")
                            {
                                items.RemoveAt(i);
                            }
                            break;
                        case BetterCrateType.TierFive:
                            // THIS IS TIER 6
                            if (item.id != "permanent_crate_tier6")
                            {
                                items.RemoveAt(i);
                            }
                            break;
                        case BetterCrateType.TierSix:
                            items.RemoveAt(i);
                            break;
                        default:
                            // Any BetterCrateType not listed throws here as soon as a tier item is
                            // present.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        // The paths returned here index the filtered list, so the state keys below must use the
        // same list.
        var arrayPath = LoadObjectListIntoContext(items.ConvertAll(item => (object) item),
            CURRENCY_STORE_ITEM_LIST_KEY);

        // States are keyed by the index in the filtered list, the one loaded above.
        foreach (var item in items.FindAll(o => o.isIAP))
        {
            SetValue(CURRENCY_STORE_ITEM_LIST_KEY + "." + items.IndexOf(item) + ".state", "notPurchased");
        }

        // UpdateShopButton reports whether the button's visibility changed, and that change forces
        // the new-item notification on.
        var result = UpdateShopButton();
        UpdateShopNotification(items, result);

        // The item count picks the background; counts of 1 to 5 have their own state and any other
        // count, including 0, uses "onecurrency".
        switch (items.Count)
        {
            case 3:
                SetShopBackground("threecurrency");
                break;
            case 2:
                SetShopBackground("twocurrency");
                break;
            case 1:
                SetShopBackground("onecurrency");
                break;
            case 4:
                SetShopBackground("fourcurrency");
                break;
            case 5:
                SetShopBackground("fivecurrency");
                break;
            default:
                SetShopBackground("onecurrency");
                break;
        }

        // arrayPath is empty only when no items were loaded; in that case the previous list value
        // is kept.
        if (arrayPath.Any())
        {
            SetValue(CURRENCY_STORE_LIST_KEY, arrayPath);
        }
    }

    public void SetShopBackground(string backgroundState)
    {
        SetValue(SHOP_BACKGROUND, backgroundState);
    }

    //text will update with the Action on the button
    public void UpdateRemoveAdsText()
    {
        // this is the text above shop toggle. say,Converted or Convert ADS.
        SetValue(REMOVEADS_TEXT_ACTIVE, !DataProvider.IsRemoveAds());
    }

    /// <summary>
    /// Raises the new-item flag when a known list exists and the new list is at least as long and
    /// holds an unseen id, or when forceNotification is set; the first call with no known ids never
    /// raises it.
    /// </summary>
    public void UpdateShopNotification(List<StoreItemData> storeListItems, bool forceNotification)
    {
        bool wasHasNewItemActive = false;
        if (StoreItems.Count == 0)
        {
            wasHasNewItemActive = false;
        }
        else
        {
            // A shorter list never counts as new by itself, even when it holds ids that were not
            // there before.
            if (storeListItems.Count >= StoreItems.Count)
            {
                foreach (var storeItem in storeListItems)
                {
                    if (!StoreItems.Contains(storeItem.id))
                    {
                        wasHasNewItemActive = true;
                        break;
                    }
                }
            }

            if (forceNotification)
            {
                wasHasNewItemActive = true;
            }
        }

        // The known ids are replaced with the current list every time, so a new item is flagged
        // only once.
        StoreItems.Clear();
        foreach (var storeItem in storeListItems)
        {
            StoreItems.Add(storeItem.id);
        }

        SetValue(UI_INGAME_NOTIFICATION_SHOP_NEW, wasHasNewItemActive);
    }

    /// <summary>
    /// Reads the music and audio flags from player data and writes a colour and an "ON"/"OFF" label
    /// for each.
    /// </summary>
    public void UpdateSettingsMusicSoundButtons()
    {
        var playerD = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");

        var greenColor = new Color32(55, 177, 102, 255);
        var greyColor = new Color32(109,120,113,255);

      

        var musicColor = playerD.MusicEnabled ? greenColor : greyColor;
        var soundColor = playerD.AudioEnabled ? greenColor : greyColor;
        var musicValue = playerD.MusicEnabled ? "ON" : "OFF";
        var soundValue = playerD.AudioEnabled ? "ON" : "OFF";
        
        
        SetValue(UI_SETTINGS_SOUND_IMAGE, soundColor);
        SetValue(UI_SETTINGS_MUSIC_IMAGE, musicColor);
        SetValue(UI_SETTINGS_SOUND_TEXT, "SOUND " + soundValue);
        SetValue(UI_SETTINGS_MUSIC_TEXT, "MUSIC " + musicValue);
        
    }

    #endregion

    /// <summary>
    /// Hides the shop below level 5. From level 5 it shows it unless the crate tier is TierSix;
    /// then it shows only while the mystery upgrade (level 7 and up) or the drop upgrade (level 8
    /// and up) is still unbought. Returns true when visibility changed.
    /// </summary>
    public bool UpdateShopButton()
    {
        var active = true;
        var betterCrateType = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData").BetterCrateType;
        int currLevel = DataProvider.GetRealPlayerLevel(WorldType.First);

        if (currLevel < 5)
        {
            active = false;
        }
        else
        {
            active = betterCrateType != BetterCrateType.TierSix;
            if (!active)
            {
                if (currLevel >= 7)
                {
                    active = !DataProvider.HasPurchasedMoreMystery();
                }

                if (!active && currLevel >= 8)
                {
                    active = !DataProvider.HasPurchasedDropIncrease();
                }
            }
        }

        // The previous value is read before the write so the return value can report a change.
        bool previousValue = GetValue<bool>(UI_INGAME_SHOPBUTTON_ACTIVE);
        
        SetValue(UI_INGAME_SHOPBUTTON_ACTIVE, active);
        return previousValue != active;
    }

    /// <summary>
    /// Shows the button only below level 5, when ads are not removed and the data store's "Shop"
    /// flag is true.
    /// </summary>
    public void UpdateRemoveAdsButton()
    {
        bool active = false;
        IDataStore dataStore = ServiceLocator.Instance.GetService<IDataStore>();
        if (DataProvider.GetRealPlayerLevel(WorldType.First) < 5 
            && !DataProvider.IsRemoveAds()
            && dataStore.GetBool("Shop"))
        {
            active = true;
        }

        SetValue(UI_INGAME_REMOVEADS_ACTIVE, active);
    }
    
    
    /// <summary>
    /// Shows the starter pack button only if it is unbought, its state is Started or LastChance,
    /// and the crate tier is TierOne or lower.
    /// </summary>
    public void UpdateStarterpackButtonActive()
    {
        var active = false;
        if (!DataProvider.HasPurchasedStarterpack())
        {
            var playerData = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");
            Debug.Log("starter pack state " + playerData.StarterPackData.State);
            active = (playerData.StarterPackData.State == StarterPackState.LastChance || 
                      playerData.StarterPackData.State == StarterPackState.Started) &&
                     playerData.BetterCrateType <= BetterCrateType.TierOne;
        }
      
        // The image state is set and the "visible" event is sent on every call that finds the
        // button active, not just when it changes.
        if (active)
        {
            SetStarterpackButtonImageState();
            OffersGameTracker.SendEvent("visible");
        }
            
        Debug.Log("starter pack button " + active);
        SetValue(UI_STARTERPACK_BUTTON_ACTIVE, active);
    }

    /// <summary>
    /// Counts unlocked buildings whose conditions are met, without checking price or affordability,
    /// unlike SetItemsAvailableInShop.
    /// </summary>
    public int GetAvailableBuildingsCount(BuildingType type, WorldType worldType)
    {
        int availableBuildings = 0;

        var purchasableBuildings = DataProvider.GetAllPurchasableBuildingsOfType(type, worldType);

        foreach (var building in purchasableBuildings)
        {
            bool hasMetPurchaseConditions = DataProvider.HasMetPurchaseConditionForBuildingId(building.id);
            if (hasMetPurchaseConditions && DataProvider.IsBuildingUnlocked(building.id))
            {
                availableBuildings++;
            }
        }

        return availableBuildings;
    }

    public void UpdateMysteryBoxData()
    {
        // The mystery box data is loaded under "mysteryBox", so the locked-state key is written as
        // a sub-key of that object.
        var mysteryBoxVo = DataProvider.GetMysteryBoxDataOfType(DataProvider.GIFT_BOX_SHOP_ID);
        LoadObjectIntoContext("mysteryBox", mysteryBoxVo);
        // The flag is true when the box is unlocked, above level 4.
        var mysteryBoxUnlocked = DataProvider.GetRealPlayerLevel(World.ActiveWorld) > 4;
        SetValue("mysteryBox.mysteryBoxLocked",
            mysteryBoxUnlocked ? "mysteryBoxUnlocked" : "mysteryBoxLocked");
    }

    public void SetDiscroveredBuilding(Sprite sprite, string name)
    {
        SetValue(DISCOVERED_BUILDING_IMAGE_KEY, sprite);
        SetValue(DISCOVERED_BUILDING_TITLE_KEY, name);
    }
    public void SetNewWinterChestImage(WinterChestState state)
    {
        SetValue(DISCOVERED_WINTER_CHEST_IMG, state.ToString());
    }
    public void SetInfoPopup(string title, string description, string imageState = "off")
    {
        SetValue(INFO_POPUP_TITLE_KEY, title);
        SetValue(INFO_POPUP_DESCRIPTION_KEY, description);
        SetValue(INFO_POPUP_TITLE_IMAGE_KEY, imageState);
    }

    public void SetAreaTransitionsPopup(string imageState)
    {
        SetValue(AREA_TRANSITIONS, imageState);
    }

    public void SetTownSwitchState(string state)
    {
        SetValue(UI_TOWNSWITCH_STATE, state);
    }
    public void SetWinterChestBonusSwitchState(string state)
    {
        SetValue(UI_WINTER_CHEST_BONUS_STATE, state);
    }

    public void SetDiamondPopupDescription(string description)
    {
        SetValue(INFO_DIAMOND_DESCRIPTION_KEY, description);
    }

    public void SetAccumulatedCurrencyPopup(string title, string description, string descriptonDouble, string amount)
    {
        SetValue(ACCUMULATED_CURRENCY_POPUP_TITLE_KEY, title);
        SetValue(ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_KEY, description);
        SetValue(ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_DOUBLE_KEY, descriptonDouble);
        SetValue(ACCUMULATED_CURRENCY_POPUP_DESCRIPTION_DOUBLE_AMOUNT_KEY, amount);
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds. For example, 3725 gives "01:02:05" and a
    /// fill of 3725 / 28800, about 0.129. Any positive value picks the active colour.
    /// </summary>
    public void UpdateRemainingTimeContext(int value, WorldType worldType)
    {
        UpdateDoubleGoldProductionColor(value > 0, worldType);
        var seconds = value % 60;
        var minutes = value / 60;
        var hours = minutes / 60;
        var minutesRemaining = minutes % 60;
        SetValue(DOUBLE_GOLD_PRODUCTION_TIME_TEXT, $"{hours:D2}:{minutesRemaining:D2}:{seconds:D2}", worldType);
        SetValue( DOUBLE_GOLD_PRODUCTION_TIME_FIll , value / 28800f, worldType);
    }

    public void UpdateEventTimerContainer(bool value)
    {
        SetValue(EVENT_REMAINING_TIME_ACTIVE, value);
    }
    /// <summary>
    /// Activating or deactivating always sets the inactive colour pair first; only the first and
    /// third worlds move a top bar, and the second world has no branch here.
    /// </summary>
    public void UpdateDoubleGoldProductionActive(bool value, WorldType worldType)
    {
        SetValue(DOUBLE_GOLD_PRODUCTION_ACTIVE, value, worldType);
        UpdateDoubleGoldProductionColor(false, worldType);
        if (worldType == WorldType.First)
        {
            UpdateTopBarPosition(value);
        }
        if (worldType == WorldType.Third)
        {
            UpdateWinterTopBarPosition(value);
        }
    }

    /// <summary>
    /// Sunset counterpart of the crate timer rewarded button: it shows or hides the button, resets
    /// the timer colours to the inactive pair and moves the sunset top bar.
    /// </summary>
    public void UpdateCrateTimerRewardedActive(bool value)
    {
        SetValue(SUNSET_CRATE_TIMER_REWARDED_BUTTON_ACTIVE, value);
        UpdateSunsetCrateTimerColor(false);
        UpdateSunsetTopBarPosition(value);

    }
    public void UpdateCrateTimerRewardedActiveWinter(bool value)
    {
        SetValue(WINTER_CRATE_TIMER_REWARDED_BUTTON_ACTIVE, value);
        UpdateWinterCrateTimerColor(false);
        UpdateWinterTopBarPosition(value);

    }
    

    /// <summary>
    /// Whole minutes and seconds, both padded to two digits; 125.7 gives "02:05". Minutes are not
    /// wrapped into hours, so 3600 gives "60:00".
    /// </summary>
    public void UpdateCrateTimerRemaining(float value)
    {
        var seconds = (int)(value % 60);
        var minutes = (int)(value / 60);
        SetValue(SUNSET_CRATE_TIMER, $"{minutes:00}:{seconds:00}");
    }
    
    
    public void UpdateStarterpackTimerRemaining(TimeSpan timeSpan)
    {
        // TotalHours is truncated and not wrapped into days, so 26 hours 5 minutes shows as
        // "26:05:00".
        SetValue(STARTERPACK_REMAINING_TIME, $"{(int)timeSpan.TotalHours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}");
    }
    public void UpdateWinterCrateTimerRemaining(float value)
    {
        var seconds = (int)(value % 60);
        var minutes = (int)(value / 60);
        SetValue(WINTER_CRATE_TIMER, $"{minutes:00}:{seconds:00}");
    }

    /// <summary>
    /// The colour follows the active flag, so an active timer gets the first colour pair.
    /// </summary>
    public void UpdateCrateTimerActive(bool value)
    {
        SetValue(SUNSET_CRATE_TIMER_ACTIVE, value);
        UpdateSunsetCrateTimerColor(value);
    }
    
    public void UpdateWinterCrateTimerActive(bool value)
    {
        SetValue(WINTER_CRATE_TIMER_ACTIVE, value);
        UpdateWinterCrateTimerColor(value);
    }

    /// <summary>
    /// Reads the crate spawn time from "Data/second_world_data", halves it when the drop upgrade is
    /// bought, and halves that again for the fast time. For example, 60 becomes 30 slow and 15
    /// fast.
    /// </summary>
    public void UpdateFasterCratesPopupSlowFastTexts()
    {
        var gameConfig = DataProvider.GetSingleData<GameConfig>("Data/second_world_data");
        var slowTime = gameConfig.crateSpawnTime;
        if (DataProvider.HasPurchasedDropIncrease())
        {
            slowTime = slowTime * 0.5f;
            SetValue(SUNSET_FASTERCRATE_2XICON_ACTIVE, true);
        }
        else
        {
            SetValue(SUNSET_FASTERCRATE_2XICON_ACTIVE, false);
        }
        var fasterTime = slowTime * 0.5f;

        SetValue(SUNSET_FASTERCRATE_SLOW_TIME, slowTime);
        SetValue(SUNSET_FASTERCRATE_FAST_TIME, fasterTime);
    }

    /// <summary>
    /// Writes the first colour pair when value is true and the second pair when it is false; the
    /// sunset and winter timer colour methods below use the same two pairs.
    /// </summary>
    public void UpdateDoubleGoldProductionColor(bool value, WorldType worldType)
    {
        var doublegoldcolor = new Color32(3, 202, 46, 255);
        var doublegoldcolordrop = new Color32(0, 83, 17, 255);

        if (!value)
        {
            doublegoldcolor = new Color32(144, 29, 68, 255);
            doublegoldcolordrop = new Color32(65, 8, 29, 255);
        }

        SetValue(DOUBLE_GOLD_PRODUCTION_COLOR, doublegoldcolor, worldType);
        SetValue(DOUBLE_GOLD_PRODUCTION_COLOR_DROP, doublegoldcolordrop, worldType);
    }

    public void UpdateSunsetCrateTimerColor(bool value)
    {
        var buttonColor = new Color32(3, 202, 46, 255);
        var buttonColorDrop = new Color32(0, 83, 17, 255);

        if (!value)
        {
            buttonColor = new Color32(144, 29, 68, 255);
            buttonColorDrop = new Color32(65, 8, 29, 255);
        }

        SetValue(SUNSET_CRATE_TIMER_BUTTON_COLOR, buttonColor);
        SetValue(SUNSET_CRATE_TIMER_BUTTON_COLOR_DROP, buttonColorDrop);
    }
    public void UpdateWinterCrateTimerColor(bool value)
    {
        var buttonColor = new Color32(3, 202, 46, 255);
        var buttonColorDrop = new Color32(0, 83, 17, 255);

        if (!value)
        {
            buttonColor = new Color32(144, 29, 68, 255);
            buttonColorDrop = new Color32(65, 8, 29, 255);
        }

        SetValue(WINTER_CRATE_TIMER_BUTTON_COLOR, buttonColor);
        SetValue(WINTER_CRATE_TIMER_BUTTON_COLOR_DROP, buttonColorDrop);
    }

    public void UpdateTopBarPosition(bool value)
    {
        SetValue(TOPBAR_POSITION, value);
    }
    
    public void UpdateWinterTopBarPosition(bool value)
    {
        SetValue(WINTER_TOPBAR_POSITION, value);
    }
    public void UpdateSunsetTopBarPosition(bool value)
    {
        SetValue(SUNSET_TOPBAR_POSITION, value);
    }

    /// <summary>
    /// Exactly one world's main and shop flags become true for First, Second or Third; all six
    /// become false for any other value.
    /// </summary>
    public void SetWorld(WorldType worldType)
    {
        SetValue(UI_WORLD_MAIN, worldType == WorldType.First);
        SetValue(UI_SHOP_GREENLAND, worldType == WorldType.First);
        SetValue(UI_WORLD_SUNSET, worldType == WorldType.Second);
        SetValue(UI_SHOP_SUNSET, worldType == WorldType.Second);
        SetValue(UI_WORLD_WINTER, worldType == WorldType.Third);
        SetValue(UI_SHOP_WINTER, worldType == WorldType.Third);
    }

    public void UpdateGreenlandIsFull(bool isFull)
    {
        SetValue(UI_INGAME_NOTIFICATION_GREEENLAND_FULL, isFull);
    }

    public void UpdateAchievementUIState(bool hasNew)
    {
        SetValue(UI_INGAME_NOTIFICATION_NEW_ACHIEVEMENT, hasNew);
    }

    public void UpdateSunsetIsFull(bool isFull)
    {
        SetValue(UI_INGAME_NOTIFICATION_SUNSET_FULL, isFull);
    }

    public void UpdateWinterIsFull(bool isFull)
    {
        SetValue(UI_INGAME_NOTIFICATION_WINTER_FULL, isFull);
    }

    public void UpdateWorldButtons(bool value)
    {
        SetValue(UI_WORLD_BUTTON_CHANGE, value);
    }

    public void UpdateGreenlandWorldButtons(bool value)
    {
        SetValue(UI_GREENLAND_WORLD_BUTTON_CHANGE, value);
    }

    public void UpdateSunsetWorldButtons(bool value)
    {
        SetValue(UI_SUNSETLAND_WORLD_BUTTON_CHANGE, value);
    }

    public void UpdateWinterWorldButtons(bool value)
    {
        SetValue(UI_WINTER_WORLD_BUTTON_CHANGE, value);
    }

    public void UpdateSunsetButtonAnimation(bool value)
    {
        SetValue(SUNSET_BUTTON_ANIMATION, value);
    }
    public void UpdatePrestigeButtonAnimation(bool value)
    {
        SetValue(PRESTIGE_BUTTON_ANIMATION, value);
    }
    public void UpdateWinterChestButtonAnimation(bool value)
    {
        SetValue(WINTERCHEST_BUTTON_ANIMATION, value);
    }
    public void UpdateWinterButtonAnimation(bool value)
    {
        SetValue(WINTER_BUTTON_ANIMATION, value);
    }

    public void SetShopButtonNoticationImage(bool hasNewItemInShop)
    {
        SetValue(UI_SHOP_NOTIFICATION_NEW_ITEM, hasNewItemInShop);
    }


    /// <summary>
    /// Sends one state string to all four rewarded buttons, so they always show the same state.
    /// </summary>
    public void SetRewardedButtonState(string state)
    {
        SetValue(UI_REWARDED_DOUBLE_OFFLINE_GAIN_BUTTON_STATE, state);
        SetValue(UI_REWARDED_DOUBLE_GOLD_PRODUCTION_BUTTON_STATE, state);
        SetValue(UI_REWARDED_MYSTERYBOX_RESPIN_BUTTON_STATE, state);
        SetValue(UI_REWARDED_FASTERCRATES_BUTTON_STATE, state);
    }

    /// <summary>
    /// Plays the currency bonus effect: it spawns pooled floating-text and merge effects at the
    /// tagged start object, shows the accumulated earned total, resets that total to zero, flies a
    /// per-world currency effect to the currency icon and pulses the icon.
    /// </summary>
    public void PlayBonusAnimation(string floatingBonusObjectName)
    {
        Debug.Log("played world change bonus animation");
        var icon = GameObject.FindGameObjectWithTag("CurrencyIcon");
        string fxTag = "goldFX";
        // World types other than the three listed keep the gold effect tag.
        switch(World.ActiveWorld)
        {
            case WorldType.First:
                fxTag = "goldFX";
                break;
            case WorldType.Second:
                fxTag = "bucksFX";
                break;
            case WorldType.Third:
                fxTag = "winterFX";
                break;
        }

        // Without a "CurrencyIcon" object nothing is spawned, and the earned total is not reset.
        if (icon != null)
        {
            // The object tagged with floatingBonusObjectName must exist; FindGameObjectWithTag
            // returns null otherwise and reading transform from it then throws.
            var startTransform =
                GameObject.FindGameObjectWithTag(floatingBonusObjectName).transform;
            GameObject floatingBonusFX = ServiceLocator.Instance.GetService<PoolProvider>()
                .RequestGameObject("floatingBonusFX");
            GameObject fx = ServiceLocator.Instance.GetService<PoolProvider>()
                .RequestGameObject("mergeFX");

            var pos = startTransform.position;
            Vector3 fxPosition = pos;
            // The effect's z is set one unit in front of the main camera's z, and its scale
            // follows the camera's orthographic size so it looks the same size at any zoom.
            fxPosition.z = Camera.main.transform.position.z + 1;
            floatingBonusFX.transform.position = fxPosition;
            floatingBonusFX.transform.localScale = Vector3.one / 10 * Camera.main.orthographicSize;

            var floatingText = floatingBonusFX.GetComponent<FloatingGameObject>();
            double originalValue = GetTotalEarnedCoin();
            double value = GetTotalEarnedCoin();
            string abbreviation = Utils.GetFormattedValue(originalValue, ref value);
            // The "##.0" format always prints one decimal place, so a value of 0 shows as ".0".
            var valueText = value.ToString("##.0")+abbreviation;
            // The total is cleared after it is read, so the next bonus starts counting from zero.
            SetTotalEarnedCoin(0);
            floatingText.SetText(valueText, Color.white);
            floatingText.SetText(valueText);
            floatingText.SetImageType((FloatingGameObjectType) World.ActiveWorld);
            floatingText.Animate();
            fx.transform.position = fxPosition;
            fx.transform.localScale = Vector3.one / 10f * Camera.main.orthographicSize;

            float movementTime = 1f;
            var currencyFX = ServiceLocator.Instance.GetService<PoolProvider>()
                .RequestGameObject(fxTag);

            currencyFX.transform.position = pos;
            currencyFX.transform.localScale = Vector3.one / 8 * Camera.main.orthographicSize;

            // The currency effect takes one second to reach the icon and is deactivated one second
            // after it gets there.
            LeanTween.move(currencyFX, icon.transform.position, movementTime).setOnComplete(() =>
            {
                LeanTween.delayedCall(movementTime, () =>
                {
                    currencyFX.SetActive(false);
                });
            });
            // After one second the icon's tweens are cancelled, its scale is reset, and it grows
            // to twice its size over 0.15 s and shrinks back over 0.15 s.
            LeanTween.delayedCall(movementTime, () =>
            {
                LeanTween.cancel(icon);
                icon.transform.localScale = Vector3.one;
                LeanTween.scale(icon, Vector3.one * 2f, 0.15f).setEase(LeanTweenType.easeOutCubic)
                    .setOnComplete(() =>
                    {
                        LeanTween.scale(icon, Vector3.one, 0.15f).setEase(LeanTweenType.easeInCubic);
                    });
            });

            
        }
    }

    /// <summary>
    /// Earned amount shown by the next PlayBonusAnimation; set by SetTotalEarnedCoin and cleared by
    /// the animation.
    /// </summary>
    double _totalEarned;

    public void SetTotalEarnedCoin(double totalEarned)
    {
        _totalEarned = totalEarned;
    }

    public double GetTotalEarnedCoin()
    {
        return _totalEarned;
    }

    /// <summary>
    /// The popup state is written in lower case; the you-got chest is written only for EventEnd, so
    /// other states leave the previous value in place.
    /// </summary>
    public void SetEventPopupState(WinterEventPopupState state, WinterChestState youGotState = WinterChestState.None)
    {
        SetValue(UI_EVENTPOPUP_STATE, state.ToString().ToLower());
        if (state == WinterEventPopupState.EventEnd)
        {
            SetValue(UI_EVENTPOPUP_YOUGOT_STATE, youGotState.ToString());
        }
    }

    /// <summary>
    /// The badge shows for any positive state and hides for zero or negative values; the id is
    /// written in both cases.
    /// </summary>
    public void UpdatePrestigeBadges(int prestigeState)
    {
        if(prestigeState <= 0)
        {
            SetValue(TOPBAR_PRESTIGE_BADGE_STATE, false);
        }
        else
        {
            SetValue(TOPBAR_PRESTIGE_BADGE_STATE, true);
        }
        SetValue(TOPBAR_PRESTIGE_BADGE_ID, prestigeState);
        
    }
    
    /// <summary>
    /// Builds the image state by appending parts in a fixed order. For example, sunset unlocked,
    /// winter locked, ads not removed and no crate tier above TierOne give "coinBucksAdsCrate".
    /// </summary>
    public void SetStarterpackButtonImageState()
    {
        var playerData = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");
        int currLevel = DataProvider.GetRealPlayerLevel(WorldType.First);
        bool canShowSunset = currLevel >= World.SunsetWorldActivationLevel;
        bool canShowWinter = currLevel >= World.WinterWorldActivationLevel;
        bool hasItem = playerData.BetterCrateType > BetterCrateType.TierOne;
        bool canShowAds = !DataProvider.IsRemoveAds();
        string buttonState = "coin";
        if (canShowSunset)
        {
            buttonState += "Bucks";
        }
        if (canShowWinter)
        {
            buttonState += "Winter";
        }

        if (canShowAds)
        {
            buttonState += "Ads";
        }
        
        if (!hasItem)
        {
            buttonState += "Crate";
        }

        SetValue(STARTERPACK_BUTTON_IMAGE_STATE, buttonState);
    }
    /// <summary>
    /// Estimates starter pack payouts as each world's production rate times a fixed duration,
    /// formats them with a colour tag, and writes a description that matches the worlds the player
    /// has unlocked.
    /// </summary>
    public void UpdateStarterpackPopup(string titleText)
    {
        var playerData = DataProvider.GetSingleData<PlayerData>("Data/defaultPlayerData");
        int currLevel = DataProvider.GetRealPlayerLevel(WorldType.First);
        bool removeAds = DataProvider.IsRemoveAds();
        bool canShowSunset = currLevel >= World.SunsetWorldActivationLevel;
        bool canShowWinter = currLevel >= World.WinterWorldActivationLevel;

        SetValue(STARTERPACK_POPUP_TITLE_TEXT, titleText);
        string itemState = removeAds ? "disableRemoveAds" : "enableRemoveAds";
        SetValue(STARTERPACK_POPUP_ITEM_STATE, itemState);
        string currencyState = "coins";
        // Winter access takes precedence over sunset access, so a player with both gets the
        // three-currency state.
        if (canShowWinter)
        {
            currencyState = "coinsandbucksandwinter";
            
        }
        else if (canShowSunset)
        {
            currencyState = "coinsandbucks";
        }
        SetValue(STARTERPACK_POPUP_ITEM_COINSBUCKS_STATE, currencyState);

        // 7200 seconds with ads removed and 5400 without.
        var avgProductionDuration = removeAds ? 7200 : 5400; //1.5 or 2 hours
        var sunsetProduction = _gameDataContext.GetCurrentGoldPerSecond(WorldType.Second);
        // A world with no recorded production uses 100 per second, so its estimate is never zero.
        // Greenland has no such fallback.
        if (sunsetProduction <= 0)
        {
            sunsetProduction = 100;
        }

        var winterProduction = _gameDataContext.GetCurrentGoldPerSecond(WorldType.Third);
        if(winterProduction <= 0)
        {
            winterProduction = 100;
        }

        // For example, 50 per second without ads removed gives 50 × 5400 = 270000 before
        // abbreviation.
        var greenlandConversion = _gameDataContext.GetCurrentGoldPerSecond(WorldType.First) * avgProductionDuration;
        var sunsetConversion = sunsetProduction * avgProductionDuration;
        var winterConversion = winterProduction * avgProductionDuration;

        var greenlandValue = greenlandConversion;
        var greenlandValueAbbr = Utils.GetFormattedValue(greenlandConversion, ref greenlandValue);
        var greenlandFormat = greenlandValue >= 1000 ? "{0:F2}{1}" : "{0}{1}";
        var color = "#545E66FF";
        var greenlandTextValue = $"<color={color}>{string.Format(greenlandFormat, greenlandValue.ToString("#.##"), greenlandValueAbbr)}</color>";

        var sunsetValue = sunsetConversion;
        var sunsetValueAbbr = Utils.GetFormattedValue(sunsetConversion, ref sunsetValue);
        var sunsetFormat = sunsetValue >= 1000 ? "{0:F2}{1}" : "{0}{1}";
        var sunsetTextValue = $"<color={color}>{string.Format(sunsetFormat, sunsetValue.ToString("#.##"), sunsetValueAbbr)}</color>";

        var winterValue = winterConversion;
        var winterValueAbbr = Utils.GetFormattedValue(winterConversion, ref winterValue);
        var winterFormat = winterValue >= 1000 ? "{0:F2}{1}" : "{0}{1}";
        var winterTextValue = $"<color={color}>{string.Format(winterFormat, winterValue.ToString("#.##"), winterValueAbbr)}</color>";

        // The single-currency case writes to a different key than the multi-currency cases, so
        // only the key the popup currently shows is updated.
        if (canShowWinter)
        {
            SetValue(STARTERPACK_POPUP_ITEM_COINSBUCKS_DESCRIPTION_TEXT, greenlandTextValue + " COINS\n" + sunsetTextValue + " BUCKS\n"+ winterTextValue +" WINTER COIN");

        }
        else if (canShowSunset)
        {
            SetValue(STARTERPACK_POPUP_ITEM_COINSBUCKS_DESCRIPTION_TEXT, greenlandTextValue + " COINS\n" + sunsetTextValue + " BUCKS");
        }
        else
        {
            SetValue(STARTERPACK_POPUP_ITEM_COINS_DESCRIPTION_TEXT, greenlandTextValue + " COINS");
        }
    }

    /// <summary>
    /// The ladder index stored per world selects an entry here: indices 2 and 3 both give Highest
    /// and index 4 gives CoolDown.
    /// </summary>
    private readonly PlayerRewardedVideoState[] _rewardedVideoStates =
    {
        PlayerRewardedVideoState.Lowest, PlayerRewardedVideoState.Mid, PlayerRewardedVideoState.Highest,
        PlayerRewardedVideoState.Highest, PlayerRewardedVideoState.CoolDown
    };

    /// <summary>
    /// Hours added to the current UTC time each time the rewarded ladder advances.
    /// </summary>
    private const int RewardedVideoCoolDown = 8;

    /// <summary>
    /// Indexed by (int)WorldType, so only world values 0 to 2 can be used with the gold-rate
    /// methods.
    /// </summary>
    private double[] _currGoldPerSecond = new double[3]; //0: greenland, 1: sunsetland, 2: winterland

    private bool[] doubleGoldEnable = new bool[3]; //0: greenland, 1: sunsetland, 2: winterland
    private Sprite background1;
    private Sprite background2;

    /// <summary>
    /// Backing field for Instance, also read directly by UpdateStarterpackPopup.
    /// </summary>
    private static GameDataContext _gameDataContext;

    /// <summary>
    /// Created with the id "gamedata" on the first read and reused on every read after that.
    /// </summary>
    public static GameDataContext Instance
    {
        get { return _gameDataContext ?? (_gameDataContext = new GameDataContext("gamedata")); }
    }
}
