/*
 * Declares one read-only flag that tells callers whether the user is paid.
 */
namespace Ad
{
  public interface AdManagerPaidUserProvider
  {
    bool IsPaidUser { get; }
  }
}
