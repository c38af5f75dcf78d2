/*
 * Base of the app's manager components, one of each kind. Instance gives the live manager; when
 * there is none yet, or the last one was destroyed, it creates one on a new object that is kept
 * across scene loads.
 */
using UnityEngine;

namespace Renrebex.Logic {

  public abstract class Manager<T> : MonoBehaviour where T : Manager<T> {

    private static T instance;

    public static T Instance {
      get {
        if (!instance) {
          GameObject managerObject = new GameObject(typeof(T).Name);
          DontDestroyOnLoad(managerObject);
          instance = managerObject.AddComponent<T>();
        }
        return instance;
      }
    }
  }
}
