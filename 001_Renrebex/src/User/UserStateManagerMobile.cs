/*
 * Keeps the user state on the device through the platform's application plugin: the stored JSON
 * is read on creation, Commit hands the committed values to the plugin, and Sync puts the
 * uncommitted values back and asks the platform to sync its copy. When the platform reports a
 * synced state, its values are taken in.
 */
using Renrebex.MiniGameTemplate;
using Renrebex.Sdk;

namespace User {
  public class UserStateManagerMobile : IUserStateManager {
    private readonly UserState UserState;
    private readonly IApplicationPlugin Application;

    /// <summary>
    /// Main.Instance.O7VesselInterface must exist already.
    /// </summary>
    public UserStateManagerMobile(UserState userState) {
      UserState = userState;
      Application = Main.Instance.O7VesselInterface.Application;
      Application.OnUserStateSynced += OnUserStateSynced;
      UserState.Load(Application.ReadUserState());
    }

    public void Commit() {
      Application.CommitUserState(UserState.Commit());
    }

    public void Sync() {
      UserState.Revert();
      Application.SyncUserState();
    }

    public void Dispose() {
      Application.OnUserStateSynced -= OnUserStateSynced;
    }

    private void OnUserStateSynced(string userStateWithoutCommonParams) {
      UserState.Load(userStateWithoutCommonParams);
    }
  }
}
