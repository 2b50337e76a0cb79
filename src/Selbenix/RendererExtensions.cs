/*
 * Tests how much of a UI rectangle lands on screen by projecting its four world corners through a
 * camera and counting those inside the screen's pixel bounds.
 */
using UnityEngine;

namespace Selbenix
{
    public static class RendererExtensions
    {
        private static int CountCornersVisibleFrom(this RectTransform rectTransform, Camera camera)
        {
            Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height);
            Vector3[] objectCorners = new Vector3[4];

            rectTransform.GetWorldCorners(objectCorners);

            int visibleCorners = 0;
            for (var i = 0; i < objectCorners.Length; i++)
            {
                // Rect.Contains with a Vector3 checks only x and y, so depth is ignored. With two
                // corners inside, IsVisibleFrom is true and IsFullyVisibleFrom false.
                if (screenBounds.Contains(camera.WorldToScreenPoint(objectCorners[i])))
                {
                    visibleCorners++;
                }
            }
            return visibleCorners;
        }

        public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera)
        {
            return rectTransform.CountCornersVisibleFrom(camera) == 4;
        }

        public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera)
        {
            return rectTransform.CountCornersVisibleFrom(camera) > 0;
        }
    }
}
