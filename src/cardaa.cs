/*
 * Spawns one card view from the first cards entry at start and places it under this object.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class cardaa:MonoBehaviour
{
  [SerializeField] private CardViser objer;
  [SerializeField] private Transform kokokara;
  [SerializeField] private CardBase[] cards;

  void Start() {
    CardBase[] bases=kokokara.GetComponentsInChildren<CardBase>();
    for(int i=0;i<1;i++){
      Component kore=MakeCard(cards[i]);
      // Placed in world space first. SetParent keeps the world position by default, and the scale
      // is reset to one afterwards.
      kore.transform.position=new Vector3(11,4,0);
      kore.transform.SetParent(transform);
      kore.transform.localScale=Vector3.one;
    }
  }

  /// <summary>
  /// Clones the inactive template, activates it, then passes the card data to SetStatus.
  /// </summary>
  public CardViser MakeCard(CardBase obje){
    CardViser viser=Instantiate(objer);
    viser.gameObject.SetActive(true);
    viser.SetStatus(obje);
    return viser;
  }

}
