/*
 * A horizontal touch slider whose thumb moves between the local x positions minX and maxX. Its
 * Value runs from 0 at minX to 1 at maxX. Update raycasts every touch from cam, and when one hits
 * this object's collider, SetTouch moves the thumb there and raises OnValueChanged. SetValue sets
 * a value from code and raises the event only when asked. The muted object shows while Value is 0
 * or less.
 */
using UnityEngine;

public class SettingsSlider : MonoBehaviour
{
	public tk2dUIItem uiitem;
	public tk2dSprite button;
	public float minX;
	public float maxX;

	private bool isTrackHoverOver;
	private bool isScrollThumbButtonDown;
	private float buttonWidth;
	public float Value { get; set; }

    private bool touching = false;

    public GameObject muted;
	
	public delegate void OnValueChangedHandler();
	public event OnValueChangedHandler OnValueChanged;
	
    public Camera cam;
    void Start()
    {
		buttonWidth = button.GetComponent<MeshRenderer>().bounds.size.x;
    }

    void Update()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            Touch touch = Input.touches[i];
            Ray ray = cam.ScreenPointToRay( new Vector3(touch.position.x,touch.position.y,0));
            RaycastHit hit = new RaycastHit();
            // Only hits within 1000 units count.
            if(Physics.Raycast(ray, out hit, 1000)){
                HandleTouch(hit, touch.position);
            }
        }

        if ( Value <= 0)
        {
            muted.SetActive(true);
        }
        else
        {
            muted.SetActive(false);
        }
    }
    void HandleTouch(RaycastHit hit, Vector2 pos)
    {
        if (hit.collider.gameObject == gameObject)
        {
            SetTouch( cam.ScreenToWorldPoint(pos));
        }
    }
    internal void SetTouch(Vector2 pos)
    {
        touching = true;
        // The thumb is moved in world x first and then clamped in local space, because minX and
        // maxX are local positions.
        button.transform.position = new Vector3(pos.x, button.transform.position.y, button.transform.position.z);
		if (button.transform.localPosition.x < minX)
		{
			button.transform.localPosition = new Vector3(minX, button.transform.localPosition.y, button.transform.localPosition.z);
		}
		if (button.transform.localPosition.x > maxX)
		{
			button.transform.localPosition = new Vector3(maxX, button.transform.localPosition.y, button.transform.localPosition.z);
		}
		
		// With minX -1 and maxX 1, a thumb at local x 0 gives 0.5.
		Value = (button.transform.localPosition.x - minX) / (maxX - minX);
        if (OnValueChanged != null)
        {
            OnValueChanged();
        }
        
    }

    internal void ClearTouch()
    {
        touching = false;
    }

    /// <summary>
    /// Inverse of the mapping in SetTouch. p is not clamped, so values outside 0 to 1 place the
    /// thumb outside the range.
    /// </summary>
    internal void SetValue(float p, bool trigger)
    {
        Value = p;
        button.transform.localPosition = new Vector3(minX + (maxX - minX) * Value, button.transform.localPosition.y, button.transform.localPosition.z);
		if (trigger && OnValueChanged != null)
		{
			OnValueChanged();
		}
    }
}
