// Stands in for NGUI's UIEventTrigger: runs its onClick delegates on a click (UICamera.Click), with current set to it.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    // The trigger whose click is being handled.
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
}
