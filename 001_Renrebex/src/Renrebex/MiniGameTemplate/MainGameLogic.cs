/*
 * The app logic that belongs to no state: the local reminders, set through the native app plugin
 * when the app goes to the background. On pause it sets the energy-full reminder for the time the
 * energy will be full again (none while it is full) and two come-back reminders, one and three days
 * later. Fire times are seconds from now. Once set, the reminders are not set again until the app
 * has resumed. The debug panel's test buttons set a single reminder to fire a few seconds later.
 * ClearPrefs removes the template's mini-game records.
 */
using Renrebex.Sdk;

namespace Renrebex.MiniGameTemplate
{
    public class MainGameLogic
    {
        public const string ReminderEnergyFullKey = "reminder.energyFull";
        public const string ReminderPostponed1Key = "reminder.postponed1";
        public const string ReminderPostponed2Key = "reminder.postponed2";

        private const long Postponed1DelaySecs = 24 * 60 * 60;
        private const long Postponed2DelaySecs = 3 * 24 * 60 * 60;
        private const long TestDelaySecs = 10;

        private IApplicationPlugin ApplicationPlugin;
        private bool RemindersSet;

        public void Init()
        {
            ApplicationPlugin = Main.Instance.O7VesselInterface.Application;
        }

        public void OnAppResume()
        {
            RemindersSet = false;
        }

        public void OnAppPause()
        {
            if (RemindersSet)
            {
                return;
            }
            RemindersSet = true;

            long secondsUntilEnergyFull = Main.Instance.EnergyController.SecondsUntilEnergyFull();
            if (secondsUntilEnergyFull > 0)
            {
                SetReminder(ReminderEnergyFullKey, secondsUntilEnergyFull);
            }
            SetReminder(ReminderPostponed1Key, Postponed1DelaySecs);
            SetReminder(ReminderPostponed2Key, Postponed2DelaySecs);
        }

        public void ClearPrefs()
        {
            TemplateMiniGameManager.ClearPrefs();
        }

        public void SetReminderEnergyFullTest()
        {
            SetReminder(ReminderEnergyFullKey, TestDelaySecs);
        }

        public void SetReminderPostponed1Test()
        {
            SetReminder(ReminderPostponed1Key, TestDelaySecs);
        }

        public void SetReminderPostponed2Test()
        {
            SetReminder(ReminderPostponed2Key, TestDelaySecs);
        }

        private void SetReminder(string textKey, long fireTimeSecs)
        {
            ApplicationPlugin.AddReminder(Main.Instance.LocalizationManager.GetText(textKey), fireTimeSecs);
        }
    }
}
