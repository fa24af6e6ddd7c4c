/*
 * Holds what the client knows about another player, such as identity, skin, position, held item,
 * armor, status effects and friendship, and sorts by name.
 */
using System;
using Planet.Enums;

namespace Planet.Model.Network.Multiplayer
{
  public class EnemyInfo : IComparable
  {
    public EnemyInfo()
    {
    }

    public long Id { get; set; }

    public string Name { get; set; }

    public long SkinId { get; set; }

    public EnemyPosition MpPosition { get; set; }

    public protocol.pItem Item { get; set; }

    public System.Collections.Generic.List<protocol.pItemStack> Armor { get; set; }

    public bool? Alive { get; set; }

    public bool? IsBurning { get; set; }

    public System.Collections.Generic.List<protocol.pStatusEffect> StatusEffectsList { get; set; }

    public FriendshipStatus FriendshipStatus { get; set; }

    /// <summary>
    /// Only Approved counts; every other friendship status reads false.
    /// </summary>
    public bool IsFriend
    {
      get
      {
        return this.FriendshipStatus == FriendshipStatus.Approved;
      }
    }

    public bool IsOnline { get; set; }

    /// <summary>
    /// Orders by Name using ordinal case-insensitive comparison, so "alice" comes before "Bob".
    /// Null sorts first because this instance compares greater, and any non-EnemyInfo argument
    /// throws ArgumentException.
    /// </summary>
    public int CompareTo(object obj)
    {
      if (obj == null)
        return 1;
      EnemyInfo enemyInfo = obj as EnemyInfo;
      if (enemyInfo != null)
        return string.Compare(this.Name, enemyInfo.Name, StringComparison.OrdinalIgnoreCase);
      throw new ArgumentException("Object is not PlayerInfo");
    }
  }
}
