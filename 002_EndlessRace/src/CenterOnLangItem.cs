/*
 * Scrolls a draggable panel by one grid cell per click, with a spring animation: back for Prev,
 * forward for Next.
 */
using UnityEngine;

public class CenterOnLangItem : MonoBehaviour
{
    public enum Directions
    {
        Prev, Next
    }
    public UIDraggablePanel dragPanel;
    public UIGrid grid;
    public Directions direction;
    public float offsetSpeed = 8;

    public float leftBorder = 150;
    public float rightBorder = -550;

    void OnClick()
    {
        // Prev moves the panel right by a cell width. With cellWidth 200 and the panel at x =
        // -100, the target is 100, which is below leftBorder 150, so it runs. The next click would
        // target 300 and is ignored.
        if (direction == Directions.Prev) {
            Vector3 posToGo = new Vector3(dragPanel.transform.localPosition.x + grid.cellWidth, dragPanel.transform.localPosition.y, 0);
            if (posToGo.x < leftBorder) {
                SpringPanel.Begin(dragPanel.gameObject, posToGo, offsetSpeed);
            }
        } else {
            // Next moves the panel left, and stops once the target would no longer be above
            // rightBorder.
            Vector3 posToGo = new Vector3(dragPanel.transform.localPosition.x - grid.cellWidth, dragPanel.transform.localPosition.y, 0);
            if (posToGo.x > rightBorder) {
                SpringPanel.Begin(dragPanel.gameObject, posToGo, offsetSpeed);
            }
        }
    }
}
