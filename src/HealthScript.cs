/*
 * Draws a small health bar at the object's screen position on each GUI pass and hides it once the
 * game is over. setHealth supplies the fill fraction.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour
{
    const float width = 28;
    const float height = 4;
		public Vector2 positionOffset;
		public Texture2D bgTexture;
		public Texture2D barTexture;

		private float health;

	// Use this for initialization
	void Start () {
	
		
	}

	void OnGUI()
    {
        if (Constants.isGameOver) return;
				Vector3 targetScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
				// WorldToScreenPoint measures y from the bottom of the screen, while GUI rects
				// measure it from the top, so y is flipped.
				targetScreenPosition.y = Screen .height - targetScreenPosition.y;

				GUI.DrawTexture(new Rect(targetScreenPosition.x + positionOffset.x, targetScreenPosition.y + positionOffset.y, width, height * 2), bgTexture, ScaleMode.ScaleAndCrop, true, 0f);
				// The bar is half the background's 8-pixel height and sits 2 pixels lower. Its
				// width is 28 times health, so a health of 0.5 draws 14 pixels.
				GUI.DrawTexture(new Rect(targetScreenPosition.x + positionOffset.x, targetScreenPosition.y + positionOffset.y + 2f, width * health, height), barTexture, ScaleMode.ScaleAndCrop, true, 0f);
		
		}

		public void setHealth(float pHealth)
		{
			health = pHealth <= 0 ? 0:pHealth;
		}

}
