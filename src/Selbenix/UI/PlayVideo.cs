using UnityEngine;

namespace Selbenix.UI
{
    public class PlayVideo : MonoBehaviour
    {

        // The file path to an asset relative from the StreamingAssets folder
        [SerializeField]
        private string streamingAssetsPath;
        // The supported modes used to play full-screen movies. 
        [SerializeField]
        private FullScreenMovieControlMode controlMode;
        [SerializeField]
        private Color backgroundColor = Color.black;
        // The supported scaling modes used to play full-screen movies
        [SerializeField]
        private FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit;

        public void play()
        {
            Handheld.PlayFullScreenMovie(streamingAssetsPath, backgroundColor, controlMode, scalingMode);
        }
    }
}
