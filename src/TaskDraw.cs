/*
 * On the owning client, adds a card to the hand of the player WhichPlayer returns for
 * info.Otherside, taken in priority order from the first superBase crasher, the baser card, or a
 * default draw.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskDraw : CardSingleTask
{
    [SerializeField]
    private CardBase baser;

    [SerializeField]
    TargetSrc superBase;
    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");

        PlayerManager player = PlayerManager.WhichPlayer(info.Otherside);
        if (info.me != null)
        {
            info.me.Ariser();
        }
        if (info.IsMine)
        {
            if (superBase != null)
            {
                // The card is made from the first source crasher's mywork name; First throws if
                // superBase yields none.
                player.AddHand(CardLister.MakeCard(superBase.Calc(info).First().mywork.name), true);
            }
            else if (baser == null)
            {
                player.DrawCardDef();
            }
            else
            {
                player.AddHand(CardLister.MakeCard(baser.name), true);
            }
        }
        yield return null;
    }
}
