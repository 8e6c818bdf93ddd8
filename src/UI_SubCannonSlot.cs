/*
 * One sub cannon icon slot that starts empty; SetIcon fills it and sizes the image to the sprite,
 * and SetVoid clears it back to NONE_END.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonSlot : MonoBehaviour 
{
    public Image iconImage;
    public ESUBCANNON subCannonType;
    public int number;

	void Awake () 
    {
        // Falls back to a child named icon when no image is assigned in the inspector.
        if (iconImage == null)
            iconImage = transform.FindChild("icon").GetComponent<Image>();
        SetVoid(); 
	}
    public void SetIcon(Sprite icon,ESUBCANNON subCannon)
    {
        iconImage.sprite = icon;
        // A null sprite makes the image fully transparent instead of drawing a plain box.
        if (icon == null)
            iconImage.color = new Color(0, 0, 0, 0);
        else
            iconImage.color = Color.white;
        subCannonType = subCannon;
        iconImage.SetNativeSize();
    }

    public void SetVoid()
    {
        iconImage.sprite = null;
        iconImage.color = new Color(1, 1, 1, 0);
        subCannonType = ESUBCANNON.NONE_END;
    }
    public void SubCannonSelecterOn()
    {
        
    }
}
