/*
 * Fades every listed Graphic to half alpha over 0.1 s when a 2D trigger tagged Board enters this
 * object's collider, and back to full alpha when it leaves; other tags are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CollisionFade : MonoBehaviour
{
    [SerializeField]
    private List<Graphic> graphics = new List<Graphic>();

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Board"))
        {
            for (int i = 0; i < graphics.Count; i++)
            {
                graphics[i].DOFade(0.5f, 0.1f);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag.Equals("Board"))
        {
            for (int i = 0; i < graphics.Count; i++)
            {
                graphics[i].DOFade(1, 0.1f);
            }
        }
    }
}
