// Replaces the EasyTween UI asset (outside code, not in this repository): no animation is played,
// the object is only marked shown or hidden; its active state is left alone.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public bool shown;

    public void OpenCloseObjectAnimation() { shown = !shown; }
}
