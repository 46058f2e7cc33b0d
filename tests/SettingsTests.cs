/*
 * Checks the settings popup on a new GameDataContext made with the settings name. The music and
 * sound texts and colours follow the player's flags, and the sfx, background and notification
 * setters store what they are given.
 */
using UnityEngine;
using Xunit;

namespace CityMerge.Tests
{
    public class SettingsTests : GameTest
    {
        [Fact]
        public void SettingsPopupAsTheFirstCallShowsMusicOffInGreyAndSoundOnInGreen()
        {
            PlayerData.MusicEnabled = false;
            // A fresh context rather than the shared one makes this update the first call on it.
            // With music disabled it reads MUSIC OFF in grey, while sound reads SOUND ON in green.
            var context = new GameDataContext("settings");

            context.UpdateSettingsMusicSoundButtons();
            context.SetSFXEnabled(true);
            context.SetBGEnabled(false);
            context.SetLocalNotificationsEnabled(true);

            Assert.Equal("MUSIC OFF", context.GetValue<string>(GameDataContext.UI_SETTINGS_MUSIC_TEXT));
            Assert.Equal(new Color32(109, 120, 113, 255), context.GetValue<Color32>(GameDataContext.UI_SETTINGS_MUSIC_IMAGE));
            Assert.Equal("SOUND ON", context.GetValue<string>(GameDataContext.UI_SETTINGS_SOUND_TEXT));
            Assert.Equal(new Color32(55, 177, 102, 255), context.GetValue<Color32>(GameDataContext.UI_SETTINGS_SOUND_IMAGE));
            Assert.True(context.GetValue<bool>("game.sfx"));
            Assert.False(context.GetValue<bool>("game.bg"));
            Assert.True(context.GetValue<bool>(GameDataContext.PLAYER_LOCAL_NOTIFICATIONS_KEY));
        }
    }
}
