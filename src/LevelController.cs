/*
 * Turns pointer drags into horizontal line moves on the Level and tints what the pointer touches.
 * OnBeginDrag picks the dragged line, OnDrag forwards its horizontal movement, and OnEndDrag asks
 * the level to check completion. Update lets the level realign its lines only while no drag holds
 * the lock.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelController : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, 
    IPointerUpHandler 
{
    public Level level;
    private bool lockAllign = false;
    private LineView selected;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(!level.Complete)
        {
            lockAllign = true;
            // Takes the first hovered object that has a LineView among its parents. If none has
            // one, nothing is selected and the drag moves nothing.
            foreach (var hover in eventData.hovered)
            {
                var view = hover.GetComponentInParent<LineView>();
                if (view != null)
                {
                    Sounds.Instance.Slide();
                    selected = view;
                    Hilight(view.gameObject);
                    break;
                }
            }
        }        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        lockAllign = false;
        // Runs even when no line was selected, and does nothing once the level is complete.
        level.CheckLevelComplete();
        if (selected != null)
            Normal(selected.gameObject);
        selected = null;
    }

    public void OnDrag(PointerEventData data)
    {
        Vector3 offset = data.delta;
        // Converts the screen delta into the level's local space so the move matches the level's
        // scale; only x is used.
        offset = level.transform.InverseTransformVector(offset);
        
        if (selected != null)
            level.Offset(offset.x, selected);
    }

    void Update()
    {
        if (!lockAllign)
            level.AlignViews();
    }

    Vector3 ScreenToWorld(Vector3 offset)
    {
        return offset * Camera.main.orthographicSize / Screen.height;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        foreach (var hover in eventData.hovered)
        {
            Hilight(hover);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        foreach (var hover in eventData.hovered)
        {
            Normal(hover);
        }
    }

    void Hilight(GameObject obj)
    {
        var tint = obj.GetComponentInParent<TintChage>();
        if (tint != null)
        {
            tint.Hilight();
        }
    }

    void Normal(GameObject obj)
    {
        var tint = obj.GetComponentInParent<TintChage>();
        if (tint != null)
        {
            tint.Normal();
        }
    }
}
