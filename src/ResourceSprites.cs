/*
 * Maps a hex colour string to a list of sprites set in the inspector and returns the one at a
 * given index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    public class ResourceSprites : MonoBehaviour
    {
        public List<ResourceSprite> resourceSprites = new List<ResourceSprite>();

        public Sprite GetSprite(string hexColor,int index = 0)
        {
            Sprite sprite = null;
            foreach (var resource in resourceSprites)
            {
                // The comparison ignores case, so "ff0000" matches "FF0000". The loop has no
                // break, so if several entries match, the last one wins. An index outside the
                // matched list throws an ArgumentOutOfRangeException.
                if (resource.id.ToUpper().Equals(hexColor.ToUpper()))
                {
                    sprite = resource.sprites[index];
                }
            }

            return sprite;
        }

        [Serializable]
        public class ResourceSprite
        {
            public string id;
            public List<Sprite> sprites = new List<Sprite>();
        }
    }
