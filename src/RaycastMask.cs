/*
 * Filters UI raycasts so that a point counts as a hit only when it lands on a sprite pixel with
 * nonzero alpha. IsRaycastLocationValid converts the screen point to rect-local coordinates, maps
 * them to a texel in a way that depends on the Image type, and reads that pixel. If reading the
 * pixel throws, the component logs an error, destroys itself and rejects the hit.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
{
	private Image _image;
	private Sprite _sprite;
	
	void Start ()
	{
		this._image = GetComponent<Image>();
	}
	
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		this._sprite = this._image.sprite;
		RectTransform rct = (RectTransform)transform;
		
		Vector2 local;
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, sp, eventCamera, out local);
		
		// Local coordinates are relative to the pivot; this shifts them so (0,0) is the
		// bottom-left corner, e.g. width 100 with pivot 0.5 turns local x -50 into 0.
		float x = local.x + rct.pivot.x * rct.rect.width, y = local.y + rct.pivot.y * rct.rect.height;
		
		Rect textureRect = this._sprite.textureRect;
		Rect imageRect = rct.rect;
		
		int texX = 0, texY = 0;
		/*
		 * This switch element will calculate for the different Image Types, current Tiled and Filled not supported *
		*/
		switch(this._image.type)
		{
		// Sliced borders map one-to-one to texels; only the middle region is scaled from the
		// rect's inner span to the texture's inner span.
		case Image.Type.Sliced:
			Vector4 border = this._sprite.border;
			
			if(x < (border.x))
				texX = Mathf.FloorToInt(textureRect.x + x);
			else
			if(x > (imageRect.width-border.z))
				texX = Mathf.FloorToInt(textureRect.x + textureRect.width - (imageRect.width - x));
			else
				texX = Mathf.FloorToInt(textureRect.x + border.x + (x-border.x)/(imageRect.width-border.x-border.z)*(textureRect.width-border.x-border.z));
			
			if(y < (border.y))
				texY = Mathf.FloorToInt(textureRect.y + y);
			else
			if(y > (imageRect.height-border.w))
				texY = Mathf.FloorToInt(textureRect.y + textureRect.height - (imageRect.height-y));
			else
				texY = Mathf.FloorToInt(textureRect.y + border.y + (y-border.y)/(imageRect.height-border.y-border.w)*(textureRect.height-border.y-border.w));
			
			break;
			
		case Image.Type.Simple:
		default:
			texX = Mathf.FloorToInt(textureRect.x + textureRect.width * x / imageRect.width);
			texY = Mathf.FloorToInt(textureRect.y + textureRect.height * y / imageRect.height);
			break;
		}
		try
		{
			Color color = this._sprite.texture.GetPixel(texX, texY);
			return color.a > 0;
		}
		catch(UnityException)
		{
			Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
			Destroy(this);
			return false;
		}
	}
}
