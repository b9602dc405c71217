/*
 * Shows a splash image that fades out over fadeTime seconds to reveal a loading image, then loads
 * the Loader scene. Update lets one frame pass, then lowers alpha by deltaTime/fadeTime until it
 * reaches zero. After that, each Update calls LoadScene. OnGUI draws the loading image once fading
 * has begun, then draws the splash on top, tinted with the current alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class SplashScreen : MonoBehaviour
    {
        public Texture2D splashImage;
        public Texture2D loadingImage;
        public bool forceLoadingImageAspect;
        /// <summary>
        /// Used only when forceLoadingImageAspect is set; it replaces the loading texture's own
        /// width-to-height ratio.
        /// </summary>
        public float loadingImageAspect;// W:H
        public float fadeTime = 0.3f;
        private float alpha = 1;
        /// <summary>
        /// Number of Update calls skipped before alpha starts dropping.
        /// </summary>
        private int framesBeforeFade = 1;

        void Awake()
        {

        }

        void Update()
        {
            if (framesBeforeFade > 0)
            {
                framesBeforeFade--;
                return;
            }
            if (alpha > 0)
            {
                // Example: with fadeTime 0.3 at 60 fps, alpha drops about 0.056 per frame and
                // reaches 0 after about 18 frames.
                alpha -= Time.deltaTime / fadeTime;
                if (alpha < 0)
                {
                    alpha = 0;
                }
            }
            else
            {                
                SceneManager.LoadScene("Loader");
            }           
        }

        void OnGUI()
        {
            if (alpha < 1) //if we are fading out, draw the loading image
            {
                if (!forceLoadingImageAspect)
                {
                    ScaleToFitLetterBox(loadingImage, Color.white);
                }
                else
                {
                    ScaleToFitLetterBox(loadingImage, Color.white,loadingImageAspect);
                }
            }
            Color c = new Color(1, 1, 1, alpha);
            ScaleToFitLetterBox(splashImage, c); //draw splash image
        }

		//you can pass an aspect ratio instead of using the texture's ratio
        void ScaleToFitLetterBox(Texture2D texture, Color color, float aspect = 0)
        {
            // Scales the texture to cover the whole screen while keeping its aspect, centered, so
            // the overflowing side extends off-screen. Example: on a 1600x900 screen (1.78) a 4:3
            // texture (1.33) is drawn 1600 wide and 1200 high at y = -150.
            float screenAspect = (float)Screen.width / (float)Screen.height;
            float textureAspect;
            // An aspect of zero or less falls back to the texture's own width:height ratio.
            if (aspect <= 0) {
                textureAspect = (float)texture.width / (float)texture.height;
            } else {
                textureAspect = aspect;
            }
            float width = Screen.width;
            float height = Screen.height;
            if (textureAspect > screenAspect)
            {
                width = textureAspect * Screen.height; //too flat, scale to fit width
            }
            else
            {
                height = Screen.width / textureAspect; //too tall, scale to fit height
            }
            // GUI.color tints the following draw, which is how the splash alpha takes effect.
            GUI.color = color;
            GUI.DrawTexture(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height), texture);
        }
    }
}
