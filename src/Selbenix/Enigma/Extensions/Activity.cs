/*
 * Builds sprites at runtime from image bytes stored as text assets in a Resources folder chosen by
 * sprite type. Each built sprite is cached by id, so later calls skip the loading.
 */
using System;
using System.Collections.Generic;
using Selbenix.Enigma;
using UnityEngine;

namespace Selbenix.Enigma.Extensions
{
    public static class Activity
    {
        public enum SpriteType { Mouth, Face, Piece }
        /// <summary>
        /// Keyed by id alone, so a cached id returns its sprite whatever type or size a later call
        /// asks for. Failed loads are not stored, so they are retried.
        /// </summary>
        private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public static Sprite getSprite(SpriteType _spriteType, string _id, Vector2Int _size)
        {
            string strPath;
            switch (_spriteType)
            {
                case SpriteType.Face: strPath = "Images/FunnyFaces/Faces"; break;
                case SpriteType.Mouth: strPath = "Images/HungryForShapes/Mouths"; break;
                case SpriteType.Piece: strPath = "Images/Common/Pieces"; break;
                default: strPath = "Images"; break;
            }

            Sprite sprite;
            
            if(!sprites.TryGetValue(_id, out sprite))
            {
                sprite = null;
                
                // The requested size is only a starting size, because LoadImage resizes the
                // texture to the decoded image's dimensions.
                Texture2D texture = new Texture2D(_size.x, _size.y, TextureFormat.ARGB32, false);
                
                TextAsset textAsset = Resources.Load<TextAsset>(strPath + "/" + _id);
                
                try
                {
                    texture.LoadImage(textAsset.bytes);
                    texture.Apply(false, true);
                    texture.wrapMode = TextureWrapMode.Clamp;
                    sprite = Sprite.Create(texture, Rect.MinMaxRect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
                    sprites.Add(_id, sprite);
                }
                catch(Exception e)
                {
                    // A missing asset or undecodable bytes end here with the exception logged and
                    // the sprite still null. The warning below then fires and null is returned.
                    Debug.LogException(e);
                }
                 
                Resources.UnloadAsset(textAsset);
            }

            if (sprite == null)
            {
                Debug.LogWarning("The number " + _id + " does not have sprite");
            }            
            
            return sprite;
        }
    }
}
