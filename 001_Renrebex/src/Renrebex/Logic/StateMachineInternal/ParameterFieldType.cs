namespace Renrebex.Logic.StateMachineInternal {
  /// <summary>
  /// Method used to parse and set state values.
  /// </summary>
  public enum ParameterFieldType {
    /// <summary>
    /// Parse and save value normaly.
    /// </summary>
    SOLID,

    /// <summary>
    /// Value is compared to traget value and used as modifier of 0.0f-1.0f range (including 0.0f and 1.0f).
    /// </summary>
    RANGE
  }
}
