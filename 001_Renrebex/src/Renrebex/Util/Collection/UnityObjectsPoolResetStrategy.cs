namespace Renrebex.Util.Collection {

  /// <summary>
  /// Specifies how Unity components are reset by pool when
  /// they are added or removed.
  /// </summary>
  public enum UnityObjectsPoolResetStrategy {
    /// <summary>
    /// The component will be reset immediately when it is 
    /// removed from pool. The cleanup will take place after the
    /// component has been removed from pool. Because of that
    /// the component can still be accessed by the user until 
    /// the next clean up.
    /// </summary>
    EAGER,

    /// <summary>
    /// The component will be reset later when it is removed
    /// from the pool.
    /// </summary>
    LAZY
  }
}
