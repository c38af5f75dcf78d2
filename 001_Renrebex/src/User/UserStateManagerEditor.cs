/*
 * Keeps the user state in the editor's own store, the engine's PlayerPrefs, as one JSON string:
 * it is read on creation and written on Commit, and Sync puts the uncommitted values back.
 */
using UnityEngine;

namespace User {
  public class UserStateManagerEditor : IUserStateManager {
    private const string UserStateKey = "userState";

    private readonly UserState UserState;

    public UserStateManagerEditor(UserState userState) {
      UserState = userState;
      UserState.Load(PlayerPrefs.GetString(UserStateKey));
    }

    public void Commit() {
      PlayerPrefs.SetString(UserStateKey, UserState.Commit());
      PlayerPrefs.Save();
    }

    public void Sync() {
      UserState.Revert();
    }

    public void Dispose() {
    }
  }
}
