/*
 * Tells the listeners of UserState.Changed which value changed: its UserPrefsKeys key and its new
 * value (a bool or an int, as the value's property has it).
 */
using System;

namespace User {
  public class UserStateChangedEventArgs : EventArgs {
    public string Key { get; set; }

    public object Value { get; set; }
  }
}
