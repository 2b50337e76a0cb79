/*
 * Tracks a success flag per MemoryComponent and shows it as a point image. Callers set the flag
 * with ValidatePoint or InvalidatePoint. ShowPoint then activates the matching image with the good
 * or wrong sprite, and HidePoints clears every image.
 */
using Selbenix.M_Detection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    /// <summary>
    /// Serializable, so each pairing of a point image with a MemoryComponent is set in the
    /// inspector. IsSuccess is a runtime flag that starts false.
    /// </summary>
    [Serializable]
    public class PointComponent
    {
        public NorvovelImage imagePoint;
        public MemoryComponent memoryComponent;
        public bool IsSuccess { get; set; }
    }

    public class PointsManager : MonoBehaviour
    {
        [SerializeField]
        private List<PointComponent> pointComponents;
        public IEnumerable<PointComponent> PointComponents => pointComponents;

        [SerializeField]
        private Sprite goodPoint;

        [SerializeField]
        private Sprite wrongPoint;

        public void ValidatePoint(MemoryComponent memoryComponent)
        {
            PointComponent pointComp = pointComponents
                .FirstOrDefault(p => p.memoryComponent == memoryComponent);

            if (pointComp != null)
                pointComp.IsSuccess = true;
        }

        public void InvalidatePoint(MemoryComponent memoryComponent)
        {
            PointComponent pointComp = pointComponents
                .FirstOrDefault(p => p.memoryComponent == memoryComponent);

            if (pointComp != null)
                pointComp.IsSuccess = false;
        }

        /// <summary>
        /// IsSuccess defaults to false, so showing a point that was never validated displays the
        /// wrong sprite. As in the two methods above, an unregistered MemoryComponent is ignored.
        /// </summary>
        public void ShowPoint(MemoryComponent memoryComponent)
        {
            PointComponent pointComp = pointComponents
                .FirstOrDefault(p => p.memoryComponent == memoryComponent);

            if(pointComp != null)
            {
                pointComp.imagePoint.gameObject.SetActive(true);
                if (pointComp.IsSuccess)
                    pointComp.imagePoint.sprite = goodPoint;
                else
                    pointComp.imagePoint.sprite = wrongPoint;

            }
        }

        /// <summary>
        /// Only the images are reset; IsSuccess values stay as they were until validated or
        /// invalidated again.
        /// </summary>
        public void HidePoints()
        {
            foreach(PointComponent point in pointComponents)
            {
                point.imagePoint.sprite = null;
                point.imagePoint.gameObject.SetActive(false);
            }
        }
    }
}
