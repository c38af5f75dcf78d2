/*
 * Holds the player's progress and purchases, each value under its key from UserPrefsKeys. A new
 * player starts with ads enabled, at level 1, with the tutorial not done. Every value keeps the
 * last committed value beside the current one: a change marks it dirty and raises Changed,
 * Commit makes the current values the committed ones and returns them as JSON (key to value) for
 * the store, Revert puts the dirty values back, and Load takes stored JSON in as committed values.
 * The IUserStateManager implementations decide when this happens and where the JSON is kept.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Renrebex.MiniGameTemplate;

namespace User {
  public class UserState {
    private class Entry {
      public object Value;
      public object CommittedValue;
      public bool Dirty;
    }

    private readonly Dictionary<string, Entry> Entries = new Dictionary<string, Entry>();

    public event EventHandler<UserStateChangedEventArgs> Changed;

    public UserState() {
      Add(UserPrefsKeys.EnableAds, true);
      Add(UserPrefsKeys.UserPrefsTutorialDone, false);
      Add(UserPrefsKeys.UserPrefsCurrentLevel, 1);
      Add(UserPrefsKeys.UserPrefsCurrentUserLevel, 1);
      Add(UserPrefsKeys.UserPrefsCurrentPlayingLevel, 1);
      Add(UserPrefsKeys.LastUnlockedLevelKey, 1);
      Add(UserPrefsKeys.LostCount, 0);
      Add(UserPrefsKeys.OutOfHeartsBonusSwitch, false);
    }

    #region Values
    public bool EnableAds {
      get { return (bool) Get(UserPrefsKeys.EnableAds); }
      set { Set(UserPrefsKeys.EnableAds, value); }
    }

    public bool TutorialDone {
      get { return (bool) Get(UserPrefsKeys.UserPrefsTutorialDone); }
      set { Set(UserPrefsKeys.UserPrefsTutorialDone, value); }
    }

    public int Level {
      get { return (int) Get(UserPrefsKeys.UserPrefsCurrentLevel); }
      set { Set(UserPrefsKeys.UserPrefsCurrentLevel, value); }
    }

    public int UserLevel {
      get { return (int) Get(UserPrefsKeys.UserPrefsCurrentUserLevel); }
      set { Set(UserPrefsKeys.UserPrefsCurrentUserLevel, value); }
    }

    public int CurrentPlayingLevel {
      get { return (int) Get(UserPrefsKeys.UserPrefsCurrentPlayingLevel); }
      set { Set(UserPrefsKeys.UserPrefsCurrentPlayingLevel, value); }
    }

    public int LastUnlockedLevelKey {
      get { return (int) Get(UserPrefsKeys.LastUnlockedLevelKey); }
      set { Set(UserPrefsKeys.LastUnlockedLevelKey, value); }
    }

    public int LostCount {
      get { return (int) Get(UserPrefsKeys.LostCount); }
      set { Set(UserPrefsKeys.LostCount, value); }
    }

    public bool OutOfHeartsBonusSwitch {
      get { return (bool) Get(UserPrefsKeys.OutOfHeartsBonusSwitch); }
      set { Set(UserPrefsKeys.OutOfHeartsBonusSwitch, value); }
    }
    #endregion

    #region Transactions
    /// <summary>
    /// Makes the current values the committed ones, clears every dirty flag and returns the
    /// values as a JSON object of key to value.
    /// </summary>
    public string Commit() {
      Dictionary<string, object> values = new Dictionary<string, object>();
      foreach (KeyValuePair<string, Entry> pair in Entries) {
        pair.Value.CommittedValue = pair.Value.Value;
        pair.Value.Dirty = false;
        values.Add(pair.Key, pair.Value.Value);
      }
      return JsonSerializer.Serialize(values);
    }

    /// <summary>
    /// Puts every dirty value back to its last committed value and clears its dirty flag.
    /// </summary>
    public void Revert() {
      foreach (KeyValuePair<string, Entry> pair in Entries) {
        if (pair.Value.Dirty) {
          Change(pair.Key, pair.Value, pair.Value.CommittedValue);
          pair.Value.Dirty = false;
        }
      }
    }

    /// <summary>
    /// Takes the values found in a stored JSON object as the committed ones; keys it does not
    /// hold keep their values. A null or empty string (nothing stored yet) changes nothing.
    /// </summary>
    public void Load(string json) {
      if (string.IsNullOrEmpty(json)) {
        return;
      }

      using (JsonDocument document = JsonDocument.Parse(json)) {
        foreach (KeyValuePair<string, Entry> pair in Entries) {
          JsonElement element;
          if (document.RootElement.TryGetProperty(pair.Key, out element)) {
            object value = pair.Value.Value is bool ? element.GetBoolean() : element.GetInt32();
            pair.Value.CommittedValue = value;
            pair.Value.Dirty = false;
            Change(pair.Key, pair.Value, value);
          }
        }
      }
    }
    #endregion

    private void Add(string key, object firstRunValue) {
      Entries.Add(key, new Entry { Value = firstRunValue, CommittedValue = firstRunValue });
    }

    private object Get(string key) {
      return Entries[key].Value;
    }

    private void Set(string key, object value) {
      Entry entry = Entries[key];
      if (!entry.Value.Equals(value)) {
        entry.Dirty = true;
        Change(key, entry, value);
      }
    }

    private void Change(string key, Entry entry, object value) {
      if (entry.Value.Equals(value)) {
        return;
      }

      entry.Value = value;
      if (Changed != null) {
        Changed(this, new UserStateChangedEventArgs { Key = key, Value = value });
      }
    }
  }
}
