/*
 * A set of sprites kept together with their names, as FrameSpritesBhr plays them frame by frame.
 */
using System;
using UnityEngine;

namespace Swift
{
    public class SpriteAtlas : MonoBehaviour
    {
        [Serializable]
        public class SpritePair
        {
            public string name;
            public Sprite sprite;
        }

        public SpritePair[] sprites = new SpritePair[0];

        public SpritePair[] GetSprites()
        {
            return sprites;
        }
    }
}
