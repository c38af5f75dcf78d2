/*
 * Lists the kinds of reward an ad can grant, with NONE meaning no reward.
 */
namespace Ad {
  public enum RewardType {HEART, MOVE, NONE}
}
