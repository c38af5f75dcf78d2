namespace Renrebex.Logic.BucketUpdateInternal {
  /// <summary>
  /// The type of bucket queues.
  /// </summary>
  public enum BucketUpdateQueueType {
    /// <summary>
    /// Queue used to add objects into buckets.
    /// </summary>
    Add,

    /// <summary>
    /// Queue used to remove objects from buckets.
    /// </summary>
    Remove
  }
}
