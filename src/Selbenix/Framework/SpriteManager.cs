using System;
using System.Collections;
using System.Collections.Generic;
using Selbenix.Framework;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public struct streaming_sprite
{
    public string name;
    public bool borderFix;
    public bool at2x;

    public void SetName(string s)
    {
        name = s;
    }

    public string GetName()
    {
        return name;
    }
}

namespace Selbenix.Framework
{
    class SpriteEvent : UnityEvent<Sprite>{}

    public class SpriteManager : MonoBehaviour
    {
        public List<streaming_sprite> preload;

        private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        private List<string> loadingSprites = new List<string>();
        public UnityEvent allSpriteLoaded = new UnityEvent();

        private Dictionary<string,SpriteEvent> callbacks = new Dictionary<string, SpriteEvent>();

        public static SpriteManager instance;

        void Awake()
        {
            if (instance == null) //check that the SpriteManager doesn't exist yet
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject); // destroy additional copies of SpriteManager
            }

            StartCoroutine(Preload(preload));
        }

        public bool IsAllowedToChangeScene()
        {
            return loadingSprites.Count > 0 ? false : true;
        }

        /// <summary>
        /// Cache sprite on app launch to prevent load seconds later
        /// </summary>
        public IEnumerator Preload(List<streaming_sprite> preload)
        {
            for (int i = 0; i < preload.Count; i++)
            {
                string imageName = preload[i].name;
                imageName += ".png";

                if (!sprites.ContainsKey(imageName))
                {
                    loadingSprites.Add(imageName);
                    callbacks.Add(imageName, new SpriteEvent());
                    yield return StartCoroutine(LoadSprite(imageName, preload[i].borderFix));
                    loadingSprites.Remove(imageName);
                }
            }

            allSpriteLoaded.Invoke();
        }

        /// <summary>
        /// Checks the disposable sprite and loading pool before calling the actual coroutine
        /// </summary>
        public void AskSprite(string name, bool borderFix, UnityAction<Sprite> callback)
        {
            //if already loading, add listener
            if(loadingSprites.Contains(name))
            {
                callbacks[name].AddListener(callback);
            }
            //else if already disposed in RAM, return from it
            else if(sprites.ContainsKey(name))
            {
                callback(sprites[name]);
            }
            //else load it
            else
            {
                StartCoroutine(LoadSprite(name, borderFix, callback));
            }
        }


        /// <summary>
        /// Generates a texture using the image file. You can pass a callback to be called when the sprite is ready.
        /// </summary>
        public IEnumerator LoadSprite(string spriteName, bool borderFix, UnityAction<Sprite> callback = null)
        {
            string streamingPath;

            if (Application.platform == RuntimePlatform.Android)
                streamingPath = Application.streamingAssetsPath + "/" + spriteName;
            else
                streamingPath = "file://" + Application.streamingAssetsPath + "/" + spriteName;

            var www = new WWW(streamingPath);
            yield return www;

            var texture = www.texture;

            Sprite sprite = Sprite.Create(texture, Rect.MinMaxRect(0, 0, www.texture.width - (borderFix ? 2 : 0), www.texture.height - (borderFix ? 2 : 0)), Vector2.one * 0.5f);
            sprite.name = spriteName;
            www.Dispose();

            if(!sprites.ContainsKey(spriteName))
                sprites.Add(spriteName, sprite);

            if(callback != null)
                callback.Invoke(sprite);

            if (callbacks.ContainsKey(spriteName))
            {
                callbacks[spriteName].Invoke(sprite);
            }
        }
    }
}
