/*
 * Looks up a sprite in two steps, first by game id and then by item id, using lists filled through
 * the Unity inspector. Each ResourceGame groups the item sprites for one game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    public class ResourceGameSprites : MonoBehaviour
    {
        public List<ResourceGame> resourceGames = new List<ResourceGame>();

        /// <summary>
        /// Returns the first matching sprite, or null when there is no match. If several entries
        /// share the same game id, each one is searched in order until an item matches.
        /// </summary>
        public Sprite GetSprite(int gameId,int itemId)
        {
            bool found = false;
            Sprite temp = null;
            foreach (var resourceGame in resourceGames)
            {
                if (gameId == resourceGame.id)
                {
                    foreach (var resource in resourceGame.gameSprites)
                    {
                        if (resource.itemId == itemId)
                        {
                            found = true;
                            temp = resource.sprite;
                            break;
                        }
                    }
                }

                // The inner break only leaves the sprite loop, so this flag stops the outer loop
                // as well.
                if (found)
                {
                    break;
                }
            }

            return temp;
        }

        [Serializable]
        public class ResourceGame
        {
            public int id;
            public List<ResourceGameSprite> gameSprites = new List<ResourceGameSprite>();
        }
        [Serializable]
        public class ResourceGameSprite
        {
            public int itemId;
            public Sprite sprite;
        }
        
        
    }
