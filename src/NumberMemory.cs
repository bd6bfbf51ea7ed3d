/*
 * Reads one statistic of a player, chosen by psk: Memory, the number of cards in hand, or Life.
 */
using UnityEngine;
public class NumberMemory : NumberBase
{
    [SerializeField]
    PlayerStateKind psk;

    [SerializeField]
    bool otherside;

    public enum PlayerStateKind
    {
        Memory,
        Hands,
        Life
    }

    public override int Num(TaskInfo info)
    {
        // otherside flips the side: false reads info.Otherside's player, and true reads the
        // opposite player.
        PlayerManager pm = PlayerManager.WhichPlayer(info.Otherside ^ otherside);
        switch(psk)
        {
            case PlayerStateKind.Memory:
                return pm.Memory;
            case PlayerStateKind.Hands:
                return pm.Hands.Count;
            case PlayerStateKind.Life:
                return pm.Life;
        }
        return 0;

    }
}
